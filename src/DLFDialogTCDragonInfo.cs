/*
 * Fills a panel with one dragon's name, type, level, rank, max HP, element icons and icon picture,
 * and can hide it again. Awake hides the panel, and DisplayDragonInfo shows and fills it.
 * DisplayDragonInfo also keeps the model, so the info button can open the full dragon dialog on
 * its Fight tab. Dispose releases the level hint bound during display.
 */
using System;
using DLFUtils;
using UnityEngine;

public class DLFDialogTCDragonInfo : MonoBehaviour, IDisposable
{
    [SerializeField]
    private GameObject mDragonInfoPanel;
    [SerializeField]
    private UILabel mDragonName;
    [SerializeField]
    private UILabel mDragonType;

    [SerializeField]
    private DragonRankLabel mDragonRank;

    [SerializeField]
    private UILabel mExperienceValue;
    [SerializeField]
    private UISlider mExperienceSlider;
    [SerializeField]
    private CarouselElementList mElementsManager;

    [SerializeField]
    private UISprite mCurrentDragonLabelBG;
    [SerializeField]
    private UILabel mCurrentDragonLabel;
    [SerializeField]
    private UITexture mCurrentDragonPic;
    [SerializeField]
    private UISprite mThrobber;

    [SerializeField]
    private UIButton mInfoButton;

    /// <summary>
    /// Set in DisplayDragonInfo, the same call that wires the info button, so InfoClick opens
    /// whichever dragon was displayed most recently.
    /// </summary>
    private DragonObjectModel mDragon;

    public void DisplayDragonInfo(DragonObjectModel _dragonModel)
    {
        mDragonInfoPanel.SetActive(true);
        mDragon = _dragonModel;
        DragonModelData3 data = new DragonModelData3(_dragonModel);

        mDragonName.text = data.Name;
        mDragonType.text = data.Type;

        mCurrentDragonLabel.text = _dragonModel.Level.ToString();
        if (mCurrentDragonLabelBG != null)
        {
            HintManager.Instance.BindHint(mCurrentDragonLabelBG, Locale.Instance.GetString("level_label", _dragonModel.Level));
        }

        int rank = DLFUtility.CalcRang(_dragonModel.VictoryCount);
        mDragonRank.Setup(rank);

        // The slider is forced full, and the label beside it shows the max HP computed from type,
        // level and a rank recomputed from VictoryCount.
        mExperienceSlider.value = 1f;
        mExperienceValue.text = SharedLogicQuery.Instance.Dragons.CalculateMaxHP(_dragonModel.TypeId, _dragonModel.Level, DLFUtility.CalcRang(_dragonModel.VictoryCount)).ToString();

        mElementsManager.SetElements(data.Elements, ElementIconType.FightIcon);

        // The icon arrives through a callback. The picture is shown and the throbber hidden only
        // when both the picture widget and the texture are non-null, so a failed load leaves the
        // throbber as it was.
        ResourceStorage.Instance.Get<Texture>(new DragonModelData3(_dragonModel).Icon, this, (_texture) =>
        {
            if (mCurrentDragonPic != null && _texture != null)
            {
                mCurrentDragonPic.gameObject.SetActive(true);
                mCurrentDragonPic.mainTexture = _texture;
                mThrobber.gameObject.SetActive(false);
            }
        });

        if (mInfoButton != null)
        {
            EventDelegate.Add(mInfoButton.onClick, InfoClick);
        }
    }

    public void HideDragonInfo()
    {
        mDragonInfoPanel.SetActive(false);
    }

    private void InfoClick()
    {
        DialogDragonInfoMediator dmed = GuiManager.I.ShowDialog<DialogDragonInfoMediator>();
        dmed.Init(mDragon, DialogDragonInfoMediator.Tab.Fight);
    }

    /// <summary>
    /// Releases only the hint bound in DisplayDragonInfo.
    /// </summary>
    public void Dispose()
    {
        if (mCurrentDragonLabelBG != null)
        {
            HintManager.Instance.UnbindHint(mCurrentDragonLabelBG);
        }
    }

    /// <summary>
    /// Hiding here keeps the panel invisible until DisplayDragonInfo is first called.
    /// </summary>
    private void Awake()
    {
        HideDragonInfo();
    }

}
