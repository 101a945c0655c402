/*
 * Shows a newly hatched dragon with its name, icon and elements, and offers to place it on the map
 * or sell it. Both Init overloads hand the dragon to the view model and then call Draw. Draw fills
 * the widgets from view-model values, applies the rare look when needed and wires the buttons.
 * Token visibility follows bindings declared in PrepareBindings. Placing goes through
 * IMoveDragonService and ends by switching to the hatch tool; selling checks CanSellDragon and
 * then asks for confirmation in a yes/no dialog.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Assets.Scripts.GameData.ViewModels;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogHatchActionMediator), "DialogHatchAction")]
public class DialogHatchActionMediator : ViewBaseForViewModel<DialogHatchActionViewModel>
{
    [SerializeField]
    private UIButton mPlaceButton;

    [SerializeField]
    private UIButton mSellButton;

    [SerializeField]
    private UIButton mCloseButton;

    [SerializeField]
    private TextureLoaderMediator mDragonTexture;

    [SerializeField]
    private UILabel mDragonName;

    [SerializeField]
    private CarouselElementList mElements;

    [SerializeField]
    private UIToggle mShareStoryCheckbox;

    [SerializeField]
    private UISprite mBacgroundSprite;

    [SerializeField]
    private UISprite mGlowSprite;

    [SerializeField]
    private List<UISprite> mPatternsSprite;

    [SerializeField]
    private GameObject widgetNewDragon;
    [SerializeField]
    private GameObject spriteToken;
    [SerializeField]
    private GameObject spriteTokenPlus;

    /// <summary>
    /// The view model must be initialised before Draw reads from it; the int overload does the same
    /// using a dragon id.
    /// </summary>
    public void Init(DragonObjectModel dragon)
    {
        ViewModel.Init(dragon);
        Draw();
    }

    public void Init(int dragonId)
    {
        ViewModel.Init(dragonId);
        Draw();
    }

    protected override void PrepareBindings()
    {
        // Both token objects are bound to the same view-model flag, so they are shown or hidden
        // together.
        Bind(() => SpriteTokenVisible, vm => vm.ShowTokenSign);
        Bind(() => TokenSignVisible, vm => vm.ShowTokenSign);
    }

    public bool TokenSignVisible
    {
        get { return spriteTokenPlus.activeInHierarchy; }
        set { NGUITools.SetActive(spriteTokenPlus, value); }
    }
    public bool SpriteTokenVisible
    {
        get { return spriteToken.activeInHierarchy; }
        set { NGUITools.SetActive(spriteToken, value); }
    }

    private void Draw()
    {
        mDragonName.text = ViewModel.DragonName;
        mDragonTexture.LoadTexture(ViewModel.DragonIconId);
        mElements.SetElements(ViewModel.DragonElements, ElementIconType.MarketIcon);

        // Only rare dragons get the glow, background and pattern overrides; other dragons keep the
        // prefab's look.
        if (ViewModel.NeedShowRareElements)
        {
            InitRareDragonView();
        }

        // The checkbox is null-checked because it may be absent from the prefab.
        if (mShareStoryCheckbox != null)
        {
            NGUITools.SetActive(mShareStoryCheckbox.gameObject, ViewModel.NeedToShareStory);
            Events.Map(mShareStoryCheckbox.onChange, OnShareStoryCheckboxChange);
        }

        NGUITools.SetActive(widgetNewDragon, ViewModel.ShowNewDragonWidget);

        RegisterButtonsForTutorial();

        Events.Map(mCloseButton.onClick, Close);
        Events.Map(mSellButton.onClick, OnSellButtonClick);
        Events.Map(mPlaceButton.onClick, OnPlaceButtonClick);
    }

    private void InitRareDragonView()
    {
        NGUITools.SetActive(mGlowSprite.gameObject, true);

        mBacgroundSprite.spriteName = ViewModel.RareBackgroundSpriteName;

        // Every pattern sprite in the list is activated and given the same rare pattern name.
        foreach (UISprite sprite in mPatternsSprite)
        {
            NGUITools.SetActive(sprite.gameObject, true);
            sprite.spriteName = ViewModel.RarePatternSpriteName;
        }
    }

    private void RegisterButtonsForTutorial()
    {
        RegisterTutorialObject("PlaceButton", mPlaceButton.gameObject);
        RegisterTutorialObject("SellButton", mSellButton.gameObject);
    }

    private void OnShareStoryCheckboxChange()
    {
        // Copies the toggle state into the view model so OnPlaceButtonClick knows whether to
        // publish the story.
        ViewModel.NeedToShareStory = mShareStoryCheckbox.value;
    }

    private void OnPlaceButtonClick()
    {
        if (ViewModel.NeedToShareStory)
        {
            ViewModel.PublishPlacingStory();
        }
        TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("hatch_{0}", ViewModel.DragonModel));

        // The callback runs once the move service finishes: it selects the hatch tool, targets
        // this dragon and closes the dialog.
        Use<IMoveDragonService>().Move(ViewModel.DragonModel, () =>
        {
            ToolManager.SwitchTool("hatch");
            ToolManager.SetTarget(ViewModel.DragonModel);
            Close();
        },true);
    }

    private void OnSellButtonClick()
    {
        // A dragon that can't be sold gets an OK dialog showing the view model's reason, not the
        // sale confirmation.
        if (!ViewModel.CanSellDragon)
        {
            ShowCantSellDragonDialog();
            return;
        }

        ShowConfirmSellingDragonDialog();
    }

    private void ShowCantSellDragonDialog()
    {
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitOK("Can't sell", ViewModel.CantSellDragonText, "close", false);
    }

    private void ShowConfirmSellingDragonDialog()
    {
        string mainMessage = ViewModel.SellingDragonText;
        string questionStr = Locale.Get("sell_map_object_title");
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        // Confirming leads to OnConfirmSellingDragon, which performs the sale.
        dialog.OnConfirm += OnConfirmSellingDragon;

        dialog.InitYesNo(questionStr, mainMessage, Locale.Get("sell_map_object_2"), ViewModel.DragonSellCost, 
                         DialogYesNoMediator.CostType.GameBalance,
                         null, true, "yes", "no");


    }

    void OnConfirmSellingDragon(bool dontAsk)
    {
        // The dialog may already be disposed when the confirmation arrives, so Close is called
        // only while it is alive; the sale still goes ahead.
        if (IsDisposed == false)
        {
            Close();
        }

        if (ViewModel != null)
        {
            ViewModel.SellDragon();
        }

        // update dragon store screen
        var screen = GuiManager.I.Screen.Current as ScreenMapObjectMediator;
        // Only a current ScreenMapObjectMediator is reinitialised, so its contents reflect the
        // sold dragon.
        if (screen != null)
        {
            screen.ReInit();
        }
    }

    public override ViewType ViewType 
    { 
        get { return ViewType.Dialog; }
    }
}
