/*
 * Displays one day's cell of a monthly daily-reward grid and relays its clicks. PrepareBindings
 * pairs each mediator property with a DailyRewardItemViewModel property, so view-model changes
 * arrive through the setters below. Those setters toggle NGUI objects, set label text, or move and
 * resize the reward texture. A click on the item asks the view model to collect and opens the
 * daily reward dialog only if that succeeds. A click on the info button shows an info dialog for
 * the view model's Def.
 */
using System;
using System.Collections.Generic;
using Garsatia.Gui;
using Assets.Scripts.Gui.CrossPromo;
using Assets.Scripts.Gui.Dialog;
using Garsatia.Core.Config;
using UnityEngine;


[PlatformSpecificView(RunPlatform.All, typeof(DailyRewardItemMediator), "DailyRewardItem")]
public class DailyRewardItemMediator : ViewBaseForViewModel<DailyRewardItemViewModel>
{
    [SerializeField] private GameObject timerBackground;

    [SerializeField] private UILabel timerLabel;

    [SerializeField] private UILabel dayLabel;

    [SerializeField] private GameObject next;


    [SerializeField] private GameObject random;

    [SerializeField] private GameObject highlight;

    [SerializeField] private GameObject highlight2;

    [SerializeField] private GameObject scrollSimple;

    [SerializeField] private GameObject scrollPremium;

    [SerializeField] private GameObject receivedIcon;

    [SerializeField] private GameObject shining;

    [SerializeField] private GameObject currentHighlighted;

    [SerializeField] private GameObject daySprite;

    [SerializeField] private TextureLoaderMediator textureLoader;

    [SerializeField] private UILabel nameLabel;

    [SerializeField] private UILabel countLabel;

    [SerializeField] private UIButton infoButton;

    [SerializeField] private UIButton itemButton;

    /// <summary>
    /// Replaced each time the item is marked received, and used by SetReceived(false) to roll the
    /// grey tint back.
    /// </summary>
    private ColorEffectHelper colorEffect;

    private IObjectDefinitionDescription _def;


    #region override ViewBase

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    private bool VisibleInfoButton
    {
        get { return infoButton.gameObject.activeSelf; }
        set { infoButton.gameObject.SetActive(value); }
    }
    #endregion


    /// <summary>
    /// Click handlers are mapped once in Awake, so infoButton and itemButton must already be
    /// assigned in the inspector when the object wakes.
    /// </summary>
    private void Awake()
    {
        Events.Map(infoButton.onClick, OnInfoClick);
        Events.Map(itemButton.onClick, OnCollectClick);
    }

    /// <summary>
    /// Collection runs before the dialog view model is built, because TryCollectReward converts a
    /// random reward first; when it returns false (not the current day, or the reward not Ready),
    /// nothing opens.
    /// </summary>
    private void OnCollectClick()
    {
        if (ViewModel.TryCollectReward())
        {
            DialogDailyRewardViewModel viewModel = ViewModel.CreateDialogDailyRewardViewModel();
            this.Use<IGuiManager>().CreateView<DialogDailyRewardItemMediator>(null, null, viewModel);
        }
    }

    private void OnInfoClick()
    {
        this.Use<IInfoDialogService>().ShowInfoDialog(ViewModel.Def, null);
    }

    /// <summary>
    /// The base bindings are prepared first; CountLabel takes the view model's Count and
    /// LargeIconSize takes its LargeSize, while the rest pair by matching names.
    /// </summary>
    protected override void PrepareBindings()
    {
        base.PrepareBindings();
        Bind(() => Icon, vm => vm.Icon);
        Bind(() => RandomIcon, vm => vm.RandomIcon);
        Bind(() => ScrollPremium, vm => vm.ScrollPremium);
        Bind(() => Current, vm => vm.Current);
        Bind(() => BlockedByTimer, vm => vm.BlockedByTimer);
        Bind(() => Received, vm => vm.Received);
        Bind(() => TimeToUnblock, vm => vm.TimeToUnblock);
        Bind(() => NameLabel, vm => vm.NameLabel);
        Bind(() => VisibleInfoButton, vm => vm.VisibleInfoButton);
        Bind(() => CountLabel, vm => vm.Count);
        Bind(() => LargeIconSize, vm => vm.LargeSize);
        Bind(() => PositionY, vm => vm.PositionY);
        Bind(() => Shining, vm => vm.Shining);
        Bind(() => CurrentHighlited, vm => vm.CurrentHighlited);
        Bind(() => Day, vm => vm.Day);
    }

    public string Day
    {
        get { return dayLabel.text; }
        set { dayLabel.text = value; }
    }

    public bool CurrentHighlited
    {
        get { return currentHighlighted.activeSelf; }
        set { NGUITools.SetActive(currentHighlighted, value); }
    }

    public bool Shining
    {
        get { return shining.activeSelf; }
        set { NGUITools.SetActive(shining, value); }
    }

    public string NameLabel
    {
        get { return nameLabel.text; }
        set { nameLabel.text = value; }
    }

    public string TimeToUnblock
    {
        get { return timerLabel.text; }
        set { TimeToUnblockText = value; }
    }

    public bool Received
    {
        get { return receivedIcon.activeSelf; }
        set { SetReceived(value); }
    }

    public bool BlockedByTimer
    {
        get { return timerBackground.activeSelf; }
        set { SetBlockedByTimer(value); }
    }

    public bool Current
    {
        get { return highlight.activeSelf; }
        set { NGUITools.SetActive(highlight, value); }
    }

    public bool ScrollPremium
    {
        get { return scrollPremium.activeSelf; }
        set { SetPremiumScroll(value); }
    }

    public bool RandomIcon
    {
        get { return random.activeSelf; }
        set { SetRandomIcon(value); }
    }

    public string Icon
    {
        get { return null; }
        set { textureLoader.LoadTexture(value, false); }
    }

    public string TimeToUnblockText
    {
        set
        {
            // Skips the write when the text is unchanged, since the view model re-raises this
            // value from a repeating timer subscription.
            if (timerLabel.text != value)
            {
                timerLabel.text = value;
            }
        }
    }

    private int CountLabel
    {
        get { return 0; }
        // Counts of 1 or less leave the label blank, so only a quantity above one is shown,
        // formatted by ToolHelper.StringifyValue.
        set { countLabel.text = value > 1 ? ToolHelper.StringifyValue(value) : string.Empty; }
    }

    private int PositionY
    {
        get { return (int)textureLoader.Texture.transform.localPosition.y; }
        set
        {
            // Only y changes; x and z are copied from the current local position, and the getter
            // truncates y to an int.
            Vector3 vector = textureLoader.Texture.transform.localPosition;
            textureLoader.Texture.transform.localPosition = new Vector3(vector.x, value, vector.z);
        }
    }

    private bool LargeIconSize
    {
        get { return textureLoader.Texture.width == 130 && textureLoader.Texture.height == 130; }
        set
        {
            // Only true acts, forcing the texture to 130 by 130; false leaves whatever size the
            // texture already has, and the getter reports true only at exactly 130 by 130.
            if (value)
            {
                textureLoader.Texture.width = 130;
                textureLoader.Texture.height = 130;
            }
        }
    }

    /// <summary>
    /// The random-reward placeholder and the loaded texture are mutually exclusive, so exactly one
    /// of the two objects is active.
    /// </summary>
    private void SetRandomIcon(bool isRandomIcon)
    {
        NGUITools.SetActive(random, isRandomIcon);
        NGUITools.SetActive(textureLoader.gameObject, !isRandomIcon);
    }

    /// <summary>
    /// The timer background, next marker and second highlight switch together, and all are on while
    /// the current day is still waiting.
    /// </summary>
    private void SetBlockedByTimer(bool isBlockedByTimer)
    {
        NGUITools.SetActive(timerBackground, isBlockedByTimer);
        NGUITools.SetActive(next, isBlockedByTimer);
        NGUITools.SetActive(highlight2, isBlockedByTimer);
    }

    /// <summary>
    /// Exactly one of the premium and simple scroll backgrounds stays active.
    /// </summary>
    private void SetPremiumScroll(bool isPremiumScroll)
    {
        NGUITools.SetActive(scrollPremium, isPremiumScroll);
        NGUITools.SetActive(scrollSimple, !isPremiumScroll);
    }

    /// <summary>
    /// Marking the item received greys it through a new ColorEffectHelper on this object, given the
    /// received icon and the day sprite. Unmarking rolls the tint back only if such a helper was
    /// created earlier; otherwise it just hides the icon.
    /// </summary>
    private void SetReceived(bool isReceived)
    {
        if (isReceived)
        {
            NGUITools.SetActive(receivedIcon, true);
            colorEffect = new ColorEffectHelper(gameObject, Color.gray);
            colorEffect.SetColor(new List<GameObject> {receivedIcon, daySprite});
        }
        else
        {
            NGUITools.SetActive(receivedIcon, false);
            if (colorEffect != null)
            {
                colorEffect.RollBackColor();
            }
        }
    }
}
