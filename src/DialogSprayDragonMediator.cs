/*
 * Shows a dragon and the essences tied to it, then asks for confirmation before the SprayDragon
 * command is sent with the dragon and magic-lab ids. Init fills the name, image, elements, essence
 * count and one icon for each of the dragon's essences and each global essence. The spray button
 * refuses when only one dragon is owned and otherwise opens a yes/no dialog with rank and token
 * warnings. Confirming sends the command and raises OnConfirmSpray, and closing raises
 * OnCancelSpray. The click handlers read mDragon and mMagicLab, so Init has to run before the
 * spray button is used.
 */
using DLFUtils;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogSprayDragonMediator), "DialogSprayDragon")]
public class DialogSprayDragonMediator : ViewBase
{
	/// <summary>
	/// Both events start as empty delegates and each is set to null once it has fired, so each is
	/// raised at most once per instance.
	/// </summary>
	public event System.Action OnCancelSpray = delegate
	{
	};

	public event System.Action OnConfirmSpray = delegate
	{
	};

	[SerializeField]
	private EssenceLayout mEssenceLayout;

	[SerializeField]
	private UILabel mDragonType;

	[SerializeField]
	private TextureLoaderMediator mDragonImage;

	[SerializeField]
	private UILabel mEssenceCount;

	[SerializeField]
	private UILabel mEssenceLabel;

	[SerializeField]
	private GameObject mEssencePrefab;

	[SerializeField]
	private UIButton mCloseButton;

	[SerializeField]
	private UIButton mSprayButton;

	[SerializeField]
	private CarouselElementList mDragonElements;

	private DragonObjectModel mDragon;

	private MagicLabMapObjectModel mMagicLab;

	public override ViewType ViewType => ViewType.Dialog;

	public override void OnCreate()
	{
		base.OnCreate();
		Events.Map(mCloseButton.onClick, OnCloseClick);
		Events.Map(mSprayButton.onClick, OnSprayButtonClick);
	}

	public void Init(DragonObjectModel _dragon, MagicLabMapObjectModel _magicLab)
	{
		mDragon = _dragon;
		mMagicLab = _magicLab;
		DragonDefinition definition = mDragon.Definition;
		// The same essence count fills the number label and is passed in to adjust the localized
		// available_essences string.
		mEssenceCount.text = mDragon.GetEssencesForMergeRate().ToString();
		mEssenceLabel.text = Assets.Scripts.Common.LocalizationHelper.UpdateLocalizedStringForNumericValue(Locale.Instance.GetString("available_essences"), false, mDragon.GetEssencesForMergeRate());
		mDragonType.text = Locale.Instance.GetString(mDragon.Name);
		// mDragonElements may be unset in the prefab; element icons are then skipped.
		if (mDragonElements != null)
		{
			mDragonElements.SetElements(definition.ElementTypes, ElementIconType.MarketIcon);
		}
		mDragonImage.LoadTexture(mDragon.Definition.IconId);
		// The dragon's own essences are added first, then every global essence in enumeration
		// order; Reposition lays them out once all are added.
		foreach (string key in definition.Essences.Keys)
		{
			CreateEssenceElement(DataCenter.Definitions.Resources[key]);
		}
		foreach (EssenceDefinition item in DataCenter.Definitions.Resources.EnumerateEssences())
		{
			if (item.IsGlobal)
			{
				CreateEssenceElement(item);
			}
		}
		mEssenceLayout.Reposition();
	}

	private DialogSprayDragonEssenceElementMediator CreateEssenceElement(ResourceDefinition _essenceDef)
	{
		// AddChild parents the prefab copy under the layout; SetActive(true) shows it whatever the
		// prefab's saved active state.
		DialogSprayDragonEssenceElementMediator element = NGUITools.AddChild(mEssenceLayout.gameObject, mEssencePrefab).GetComponent<DialogSprayDragonEssenceElementMediator>();
		NGUITools.SetActive(element.gameObject, state: true);
		element.Init(_essenceDef);
		return element;
	}

	private void OnSprayButtonClick()
	{
		// With zero or one dragon owned, this dialog closes and a plain OK message appears; no
		// confirmation is offered.
		if (DataCenter.ModelsPool.Dragons.Length <= 1)
		{
			string title = Locale.Instance.GetString("spray_map_dragon_title");
			string text = Locale.Instance.GetString("cant_spray_last_dragon");
			Close();
			GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(title, text, "close", false);
			return;
		}
		DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
		string warning = Locale.Instance.GetString("exchange_warning");
		// A rank above zero, computed from the victory count, puts a rank line in front of the
		// exchange warning.
		int rank = DLFUtility.CalcRang(mDragon.VictoryCount);
		if (rank > 0)
		{
			warning = Locale.Instance.GetString("dlf_dragon_has_rank", DLFUtility.ToRoman(rank)) + "\n" + warning;
		}
		dialog.InitYesNo(Locale.Instance.GetString("conflict_text"), warning, "yes", "no");
		// The yes button of the confirmation runs OnConfirmClick; its no button goes through
		// OnCloseClick and raises OnCancelSpray.
		dialog.OnConfirm += OnConfirmClick;
		dialog.OnCancel += OnCloseClick;
		// The token warning is added only when selling this dragon would lose tokens.
		bool tokensLost = SharedLogicQuery.Instance.Tokens.GetTokensLostOnSellDragon(mDragon.ItemId.ToString()) > 0;
		if (tokensLost)
		{
			dialog.ShowTokenSign(false);
			dialog.ShowWarningText(Locale.Get("tokens_lost_after_exchange"));
		}
	}

	private void OnConfirmClick(bool _dontAsk)
	{
		// The command is sent before listeners are notified and before Close.
		SharedLogicCommands.SprayDragon(mDragon.ItemId, mMagicLab.ItemId);
		this.OnConfirmSpray?.Invoke();
		this.OnConfirmSpray = null;
		Close();
	}

	private void OnCloseClick()
	{
		this.OnCancelSpray?.Invoke();
		this.OnCancelSpray = null;
		Close();
	}
}
