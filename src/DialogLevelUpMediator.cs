/*
 * Builds the level-up dialog for a new level. It shows captions, a preview list of buyable items
 * that become available, the number of extra farms and habitats the level allows, and a character
 * image loaded asynchronously. Init stores the new and old levels, which TryOpenPackDialog later
 * compares to find packs first allowed at the new level. Closing through the close or publish
 * button closes the dialog and may then open the packs dialog. Picking a preview item opens the
 * market on that item instead.
 */
using System.Linq;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof (DialogLevelUpMediator), "DialogLevelUp")]
public class DialogLevelUpMediator : ViewBase
{
    private const string CLOSE_BUTTON_ID = "CloseButton";
    private const string PUBLISH_BUTTON_ID = "PublishButton";
    private const string LEAF_LEFT_BUTTON_ID = "LeftButton";
    private const string LEAF_RIGHT_BUTTON_ID = "RightButton";

	[SerializeField] private UILabel mWindowCaptionLabel;
	[SerializeField] private UILabel mBlocksCaptionLabel;
	[SerializeField] private UILabel mPublishButtonLabel;
	[SerializeField] private UIButton mCloseButton;
	[SerializeField] private UIButton mPublishButton;
	[SerializeField] private UIButton mLeftButton;
	[SerializeField] private UIButton mRightButton;
	[SerializeField] private ComplexLocalizedLabel mTextRewardA;
	[SerializeField] private ComplexLocalizedLabel mTextRewardB;
	[SerializeField] private UILabel mDefaultLabel;
	[SerializeField] private DialogPreviewElementsListMediator mList;
	[SerializeField] private UITexture mCharacterTexture;
	[SerializeField] private MonoBehaviour mItemsOnTop;
	private int mLevel;
	private int mOldLevel;

	public void Init(int _level, int _oldLevel = 1)
	{
	    mLevel = _level;
		mOldLevel = _oldLevel;

		// move list on top
		Use<IGuiManager>().Dialog.BringForward(mList.gameObject);
		Use<IGuiManager>().Dialog.BringForward(mItemsOnTop.gameObject);
		
		mWindowCaptionLabel.text = Locale.Instance.GetString("level_up_title", _level);
		mBlocksCaptionLabel.text = Locale.Instance.GetString("level_up_new_items", _level);

		var defs = DataCenter.Definitions;
		var blocks = defs.GetNewItemsAvailable(_level);
        var items = new System.Collections.Generic.List<DialogPreviewElementsListMediator.PreviewElementItem>();
        foreach (string id in blocks)
        {
            // Items that are not buyable are left out of the preview.
            if (defs.GetDefinition<ObjectDefinition>(id).Buyable)
            {
                DialogPreviewElementsListMediator.PreviewElementItem previewElementItem;

                ObjectDefinition def = defs.GetDefinition<ObjectDefinition>(id);
                previewElementItem = new DialogPreviewElementsListMediator.PreviewElementItem { def = def };
                // Items still above the player's current level go to the end of the list. The rest
                // are inserted at the front, so they come first, in the reverse of their order in
                // blocks.
                if (def.Restrictions.MinAvailableLevel.HasValue && def.Restrictions.MinAvailableLevel.Value > DataCenter.PlayerModel.Level)
                    items.Add(previewElementItem);
                else items.Insert(0, previewElementItem);
            }
        }

		mList.Init(items, CreateRegistrator(), 3);
			
		// Counts only the farms added by this level. For example, a maximum of 4 at this level and
		// 3 at the previous level gives 1.
		int maxFarms = defs.LevelItemsCount.MaxAmount("farm", _level)-defs.LevelItemsCount.MaxAmount("farm", _level-1);

		int maxHabitats = defs.LevelItemsCount.MaxAmount("habitat", _level)-defs.LevelItemsCount.MaxAmount("habitat", _level-1);

		if (maxFarms > 0)
		{
		    mTextRewardA.Init("level_up_farms", maxFarms);
			mTextRewardA.gameObject.SetActive(true);
		}
		else
			mTextRewardA.gameObject.SetActive(false);
		
		if (maxHabitats > 0)
		{
		    mTextRewardB.Init("level_up_habitats", maxHabitats);
			mTextRewardB.gameObject.SetActive(true);
		}
		else
			mTextRewardB.gameObject.SetActive(false);
		
		// With no new farms or habitats, both reward lines are hidden and the level table's
		// message is shown instead.
		if (maxFarms == 0 && maxHabitats == 0)
		{
			mDefaultLabel.gameObject.SetActive(true);
			mTextRewardB.gameObject.SetActive(false);
			mTextRewardA.gameObject.SetActive(false);
			mDefaultLabel.text = Locale.Instance.GetString(defs.LevelTable[_level].LevelUpMessage);
		}

	    string iconId = defs.LevelTable[_level].LevelUpIconId;
	    Use<IResourceStorage>().Get<UnityEngine.Texture>(iconId, this, texture =>
	    {
	        // The texture arrives asynchronously, so by then the dialog may be disposed or the
	        // texture widget missing.
	        if (IsDisposed) return;
	        if (mCharacterTexture == null) return;
	        
	        mCharacterTexture.gameObject.SetActive(true);
	        mCharacterTexture.mainTexture = texture;
	    });

	    RegisterTutorialObject(CLOSE_BUTTON_ID, mCloseButton.gameObject);
	    RegisterTutorialObject(PUBLISH_BUTTON_ID, mPublishButton.gameObject);
	}

	void Publish()
	{
		TutorialLogger.Instance.LogEvent("publish_level_up");
		Close();
		// Closing first means any packs dialog opens after this one is gone.
		TryOpenPackDialog();
    }

	string Get3DigitLevelString()
	{
		var lvl = mLevel.ToString();
		for (; lvl.Length < 3;)
			lvl = "0" + lvl;

		return lvl;
	}

	void OnItemSelectedHandler(ObjectDefinition _def)
	{
		var dlg = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
		dlg.Init(_def.Category, _def.Filter, _def.TypeId, true, true);
		// Opens the market filtered to the chosen item, then closes this dialog; the pack check
		// does not run on this path.
		Close();
	}

	public override ViewType ViewType
	{
	    get { return ViewType.Dialog; }
    }

	public override void OnCreate()
	{
		base.OnCreate();
		mPublishButtonLabel.text = Locale.Instance.GetString("close");
		Events.Map(mCloseButton.onClick, HandleCloseButton);
        Events.Map(mPublishButton.onClick, Publish);
		mList.OnItemSelected += OnItemSelectedHandler;
		FxSoundManager.Instance.SoundManager.Play("level_up");
    }

    private void HandleCloseButton()
    {
        TutorialLogger.Instance.LogEvent("close_level_up");
        DataCenter.TutorialModel.TutorialHelper.ClearMissClicks();
        Close();
        TryOpenPackDialog();
    }

    private void TryOpenPackDialog()
    {
        // No packs dialog is offered while the old tutorial flag is set.
        if (TutorialModel.InTutorialOld) return;

        var oldPackIds = DataCenter.Definitions.PacksDefinition.Packs
            .Where(x => DataCenter.Definitions.IsPackAllowed(x.TypeId, mOldLevel))
            .OrderBy(x => x.TypeId).Select(x => x.TypeId).ToList();

        var newPackIds = DataCenter.Definitions.PacksDefinition.Packs
            .Where(x => DataCenter.Definitions.IsPackAllowed(x.TypeId, mLevel))
            .OrderBy(x => x.TypeId).Select(x => x.TypeId).ToList();

        // Packs allowed at the new level but not at the old one. For example, {1, 2} at the old
        // level and {1, 2, 3} at the new level gives {3}, which opens the packs dialog.
        var openablePackIds = newPackIds.Except(oldPackIds).ToArray();
        if (openablePackIds.Any())
        {
            GuiManager.I.ShowDialog<DialogPacksMediator>().Init();
        }
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Unhooks the list handler added in OnCreate before the list is disposed.
        mList.OnItemSelected -= OnItemSelectedHandler;
        mList.Dispose();
    }
}
