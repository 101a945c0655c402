/*
 * Renders the left page of a single dragon's book entry: name, bonus texts, element icons, rarity,
 * a 3D preview and the grid of decor tokens, all bound from DragonTokensScrollViewModel. Most
 * setters end by resetting essencesContainer and setting its reset flag, so the layout is rebuilt
 * after each content change. The token grid reuses existing token views before creating new ones.
 * The population button opens the navigator dialog with a model built by the page's view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garsatia.Gui;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DragonBookInfoLeftPageView), "DragonBookInfoLeftPage")]
[Mediator3D]
public class DragonBookInfoLeftPageView : ViewBaseForViewModel<DragonTokensScrollViewModel>
{
    [SerializeField] private PreviewLoader previewLoader;
    [SerializeField] private UILabel labelDragonName;
    [SerializeField] private UILabel labelDragonBonus;
    [SerializeField] private UILabel labelDragonDontExist;
    [SerializeField] private CarouselElementList carouselEssenses;
    [SerializeField] private UIGrid gridTokens;
    [SerializeField] private Layout essencesContainer;
    [SerializeField] private RarityRatingElement DragonRarityRating;
    [SerializeField] private GameObject tockenBlockWidget;
    [SerializeField]
    private UILabel labelBonusDecor;
    [SerializeField] private UIButton dragonPopulationButton;

    private List<TokenItemData> tokensData;
    private int dragonElements;
    private Rarity rarity;

    public override void OnCreate()
    {
        // The layout is reset at creation, and the flag is set so it resets again on later
        // changes.
        essencesContainer.ResetElements();
        essencesContainer.resetElements = true;
        AddButtonAction(dragonPopulationButton, OnClickDragonList);
    }

    protected override void PrepareBindings()
    {
        Bind(() => LabelDragonNameText, vm => vm.DragonName);
        Bind(() => LabelBonusText, vm => vm.DragonBonus);
        Bind(() => LabelDontExistWarningText, vm => vm.DragonExistWarning);
        Bind(() => LabelBonusDecorText, vm => vm.DecorBonusLabelText);
        Bind(() => LabelBonusEnabled, vm => vm.ShowDecorBonusLabel);
        // The id only triggers the preview setter, which loads from the view model's preview URL
        // and definition.
        Bind(() => Preview, vm => vm.DragonId);
        Bind(() => DragonElements, vm => vm.DragonElements);
        Bind(() => UpdateTokenView, vm => vm.ItemsForMapItemTokens);
        // Both bindings use ExistDragon. The population button is enabled when the value is true,
        // while TokenBlockVisible's setter shows its widget only when the value is false.
        Bind(() => TokenBlockVisible, vm => vm.ExistDragon);
        Bind(() => DragonPopulationButtonActive, vm => vm.ExistDragon);
        Bind(() => Rarity, vm => vm.RarityDragon);
    }

    public string LabelBonusDecorText
    {
        get
        {
            return labelBonusDecor.text;
        }

        set
        {
            labelBonusDecor.text = value;
        }
    }


    public string LabelDontExistWarningText
    {
        get
        {
            return labelDragonDontExist.text;
        }

        set
        {
            labelDragonDontExist.text = value;
        }
    }

    public string LabelBonusText
    {
        get
        {
            return labelDragonBonus.text;
        }

        set
        {
            labelDragonBonus.text = value;
        }
    }

    public string LabelDragonNameText
    {
        get
        {
            return labelDragonName.text;
        }

        set
        {
            labelDragonName.text = value;
        }
    }

    public bool DragonPopulationButtonActive
    {
        get
        {
            return dragonPopulationButton.isEnabled;
        }

        set
        {
            dragonPopulationButton.isEnabled = value;
        }
    }

    public void OnClickDragonList()
    {
        var vm = ViewModel.CreateDragonListNavigatorVm();
        Use<IGuiManager>().CreateView<DialogDragonPopulationNavigatorView>(viewModel: vm);
    }

    private bool TokenBlockVisible
    {
        get
        {
            return tockenBlockWidget.activeInHierarchy;
        }

        set
        {
            // The widget is activated for false and deactivated for true. The getter reports the
            // widget's hierarchy state, not the last value set.
            tockenBlockWidget.SetActive(!value);
            essencesContainer.ResetElements();
            essencesContainer.resetElements = true;
        }
    }
    
    private List<TokenItemData> UpdateTokenView
    {
        get
        {
            return tokensData;
        }

        set
        {
            tokensData = value;
            InitTokensView(value);
            essencesContainer.ResetElements();
            essencesContainer.resetElements = true;
        }
    }

    private int DragonElements
    {
        get
        {
            return dragonElements;
        }

        set
        {
            dragonElements = value;
            carouselEssenses.SetElements(value, ElementIconType.MarketIcon);
            essencesContainer.ResetElements();
            essencesContainer.resetElements = true;
        }
    }

    private string Preview
    {
        get
        {
            return ViewModel.DragonId;
        }

        set
        {
            // The bound value is ignored. The preview reloads from the view model, and InitPreview
            // sizes it once it is loaded.
            previewLoader.Load(ViewModel.GetPreviewUrl(), ViewModel.Definition, false, InitPreview, false, DragonPreview.QuadType.DARGON, false, Constants.PreviewBattleBackgroundColor);
            essencesContainer.ResetElements();
            essencesContainer.resetElements = true;
        }
    }

    private bool LabelBonusEnabled
    {
        get
        {
            // True only at full alpha. The setter uses 1 for enabled and dims to 0.4 for disabled.
            return labelBonusDecor.color.a >= 1f;
        }

        set
        {
            // Color is a struct, so it is copied, edited and assigned back.
            Color labelColor = labelBonusDecor.color;
            if (value)
            {
                labelColor.a = 1;
            }
            else
            {
                labelColor.a = 0.4f;
            }

            labelBonusDecor.color = labelColor;
        }
    }

    private Rarity Rarity
    {
        get
        {
            return rarity;
        }

        set
        {
            rarity = value;
            DragonRarityRating.SetRarity(value);
        }
    }

    private void InitPreview(GameObject preview)
    {
        // Previews without a Creature component are left as they are.
        var previewCreature = preview.GetComponent<Creature>();
        if (previewCreature == null)
        {
            return;
        }
        var dragon = _container.Use<IDataCenter>().ModelsPool.Dragons.FirstOrDefault(a => a.TypeId ==  ViewModel.DragonId);
        // Size follows the level of the first dragon model of this type in the pool. With none, a
        // fixed growth of 0.25 is used.
        previewCreature.Grow = dragon != null ? DragonObjectView.LevelToGrow(dragon.Level) : 0.25f;
    }

    private void InitTokensView(List<TokenItemData> data)
    {
        // Existing token views are reused in order, and new ones are created only for the extra
        // data. Surplus old views are hidden.
        var views = gridTokens.GetComponentsInChildren<DragonBookDecorInfoView>(true);
        for (int i = 0; i < data.Count; i++)
        {
            var tokenData = data[i];
            // Views found in the grid, including inactive ones, fill the first slots. For example,
            // 5 tokens and 3 views reuse all 3 views and create 2.
            if (views != null && i <= views.Length - 1)
            {
                views[i].ViewModel.Data = tokenData;
                views[i].gameObject.SetActive(true);
            }
            else
            {
                // A new view gets its own decor model from the page model and is created under the
                // grid.
                var tokenVm = ViewModel.CreateDecorVm();
                tokenVm.Data = tokenData;
                Use<IGuiManager>().CreateView<DragonBookDecorInfoView>(gridTokens.gameObject, null, tokenVm);
            }
        }
        // For example, 2 tokens and 5 views leave views 2 to 4 hidden, where they stay available
        // for later reuse.
        for (int i = data.Count; views != null && i < views.Length; i++)
        {
            views[i].gameObject.SetActive(false);
        }
        // Lays out the grid again after views were shown, hidden or added.
        gridTokens.Reposition();
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }
}
