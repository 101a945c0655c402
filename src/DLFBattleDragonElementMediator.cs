/*
 * Fills one battle dragon row from an IBattleDragonElementData and reports clicks on its select
 * button to the owning dialog through OnButtonSelectClick. A dragon with zero current HP shows a
 * defeated icon instead of its portrait, and its select button is hidden so it cannot be picked.
 * Hints bound in SetDragon are removed in OnDispose.
 */
using Garsatia.Gui;

using UnityEngine;

/// <inheritdoc />
/// <summary>
/// DLF battle dragon element mediator.
/// </summary>
[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DLFBattleDragonElementMediator), "DLFBattleDragonSelectionElement")]
public class DLFBattleDragonElementMediator : ViewBase
{
    [SerializeField] private UIButton mSelectButton = null;
    [SerializeField] private UILabel mDragonName = null;
    [SerializeField] private UILabel mDragonType = null;
    [SerializeField] private UISprite mDragonLevelBG = null;
    [SerializeField] private UILabel mDragonLevel = null;
    [SerializeField] private ClippedProgressbar mProgress = null;
    [SerializeField] private UILabel mHealth = null;
    [SerializeField] private UITexture mDragonIcon;
    [SerializeField] private UISprite mDeathDragonIcon = null;
    [SerializeField] private CarouselElementList mElementListManager = null;
	[SerializeField] private DragonRankLabel mDragonRank = null;
	[SerializeField] private TextureLoaderMediator IconTex;

	[SerializeField] private Transform _armorPresenceIndicator;

	public IBattleDragonElementData mDragonData { get; private set; }

    /// <summary>
    /// Called when the select button is clicked.
    /// </summary>
    public System.Action<DLFBattleDragonElementMediator> OnButtonSelectClick;

    #region IMonoBehaviour

    /// <summary>
    /// Wires the button to OnButtonPressed, which only forwards the click to whoever subscribed.
    /// </summary>
    void Start()
    {
		Events.Map(mSelectButton.onClick, OnButtonPressed);
    }
    #endregion

    /// <summary>
    /// Sets the dragon.
    /// </summary>
    /// <param name="_dragon">Dragon.</param>
    public void SetDragon(DLFBattleDragonElementMediator.IBattleDragonElementData _dragon)
    {
        // The data is kept so that the click handler's subscriber can read TeamId from the sender.
        mDragonData = _dragon;

        mDragonLevel.text = mDragonData.Level.ToString();

		Disabler.SetActive(_armorPresenceIndicator, _dragon.HasArmor);

        mDragonName.text = mDragonData.Name;
        mDragonType.text = mDragonData.Type;

		mDragonRank.Setup(mDragonData.Rank);

		// Float division gives the bar fraction: CurHP 30 and MaxHP 120 give 0.25.
		mProgress.Progress = (float)mDragonData.CurHP / (float)mDragonData.MaxHP;
        mHealth.text = mDragonData.CurHP + "/" + mDragonData.MaxHP;

		// Zero HP decides three things: the select button and portrait are hidden, the death icon
		// is shown, and the portrait load is skipped.
		var isDragonDead = mDragonData.CurHP == 0;
		mSelectButton.gameObject.SetActive(!isDragonDead);
		mDeathDragonIcon.gameObject.SetActive(isDragonDead);
		IconTex.gameObject.SetActive(!isDragonDead);

		if(!isDragonDead)
			IconTex.LoadTexture(mDragonData.Icon, false);

		mElementListManager.SetElements(_dragon.Elements, ElementIconType.MarketIcon);

        // The level hint is bound only if the level background exists. The defeated hint is bound
        // even for living dragons, because its icon is simply hidden.
        if (mDragonLevelBG != null)
            HintManager.Instance.BindHint(mDragonLevelBG, Locale.Instance.GetString("level_label", mDragonData.Level));

        if (mDeathDragonIcon != null)
            HintManager.Instance.BindHint(mDeathDragonIcon, Locale.Instance.GetString("dlf_defeated_dragon"));
    }

	public void OnButtonPressed()
	{
		if(OnButtonSelectClick != null)
			OnButtonSelectClick (this);
	}

    // интерфейс
    public interface IBattleDragonElementData
    {
        /// <summary>
        /// TeamId is the value the selection dialog compares with the battle's current player
        /// dragon to decide whether to switch.
        /// </summary>
        string TeamId { get; }
        int Level { get; }
        string Name { get; }
        string Type { get; }
        int Elements { get; }
        int CurHP { get; }
        int MaxHP { get; }
		int Rank { get; }
        string Icon { get; }
		bool HasArmor { get; }
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.ChildComponent;
        }
    }

    /// <summary>
    /// Releases the hints bound in SetDragon.
    /// </summary>
    protected override void OnDispose()
    {
        HintManager.Instance.UnbindHint(mDragonLevelBG);
        HintManager.Instance.UnbindHint(mDeathDragonIcon);
    }
}
