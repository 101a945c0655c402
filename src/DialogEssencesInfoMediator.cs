using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;

/// <summary>
/// Info about one essence, opened from the essences it shows elsewhere: its name, icon, elements,
/// whether it is rare, how many the player has and what one sells for.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(DialogEssencesInfoMediator), "DialogEssencesInfo")]
public class DialogEssencesInfoMediator : ViewBase
{
	[SerializeField]
	private UIButton CrossCloseButton;

	[SerializeField]
	private UILabel mTitleLabel;

	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private CarouselElementList mElementListManager;

	[SerializeField]
	private GameObject mRareMark;

	[SerializeField]
	private UILabel mAmountLabel;

	[SerializeField]
	private UILabel mSellCostLabel;

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	public override void OnCreate()
	{
		base.OnCreate();
		Events.Map(CrossCloseButton.onClick, Close);
	}

	/// <summary>
	/// essenceName is the essence's name key, as its definition holds it.
	/// </summary>
	public void Init(string essenceName)
	{
		mTitleLabel.text = Locale.Instance.GetString(essenceName);
		EssenceDefinition essence = null;
		foreach (var resource in Locator.Def.Resources.Resources.Values)
		{
			if (resource is EssenceDefinition && resource.Name == essenceName)
			{
				essence = (EssenceDefinition)resource;
				break;
			}
		}
		Disabler.SetActive(mRareMark, essence != null && essence.IsRare);
		if (essence == null)
		{
			return;
		}
		mIcon.LoadTexture(essence.IconId, false);
		if (mElementListManager != null)
		{
			mElementListManager.SetElements(essence.Elements, ElementIconType.MarketIcon);
		}
		if (mAmountLabel != null)
		{
			mAmountLabel.text = ToolHelper.StringifyValue(Locator.Player.Resources.Get(essence.TypeId));
		}
		if (mSellCostLabel != null)
		{
			mSellCostLabel.text = ToolHelper.StringifyValue(essence.GetSellCost(Locator.Player.Level).GameBalance);
		}
	}
}
