/*
 * Fills a skill detail screen from a skill definition and a dragon, and opens a parameters dialog
 * on request. Init runs after Awake: it stores both inputs, writes the same localized name into
 * two labels, computes damage, and builds the localized element and cooldown lines. The info
 * button first fires the optional LogFunnelEvent callback and then shows
 * DLFScreenSkillParamsMediator, captioned with the skill name. OnDispose drops that callback.
 */
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DLFScreenSkillInfoMediator), "DLFScreenSkillInfo")]
public class DLFScreenSkillInfoMediator : ViewBase
{
	[SerializeField]
	private UIButton mButtonClose;

	[SerializeField]
	private UIButton mCrossButtonClose;

	[SerializeField]
	private UIButton mButtonInfo;

	[SerializeField]
	private TextureLoaderMediator mSkillIcon;

	[SerializeField]
	private UILabel mSkillElement;

	[SerializeField]
	private UISprite mElementIcon;

	[SerializeField]
	private UILabel mSkillName;

	[SerializeField]
	private UILabel mCaptionSkillName;

	[SerializeField]
	private UILabel mSkillDamage;

	[SerializeField]
	private UILabel mSkillDescription;

	[SerializeField]
	private ComplexLocalizedLabel mSkillLevelLabel;

	[SerializeField]
	private ComplexLocalizedLabel mSkillCooldownLabel;

	private UISprite mElementObject;

	public System.Action LogFunnelEvent;

	private DLFSkillDefiition mSkillDef;

	private DragonObjectModel mDragon;

	private void Awake()
	{
		base.Events.Map(mButtonClose.onClick, OnButtonCloseClick);
		base.Events.Map(mCrossButtonClose.onClick, OnButtonCloseClick);
		base.Events.Map(mButtonInfo.onClick, OnButtonInfoClick);
	}

	public void Init(DLFSkillDefiition _skill_def, DragonObjectModel _dragon)
	{
		mSkillDef = _skill_def;
		mDragon = _dragon;
		mSkillName.text = 
			(mCaptionSkillName.text = 
			Locale.Instance.GetString(mSkillDef.SkillName));
		mSkillDescription.text = Locale.Instance.GetString(mSkillDef.SkillDescription);
		// Rank is derived from the dragon's victory count rather than stored, then feeds the
		// damage calculation together with type, skill id and level.
		int rank = DLFUtils.DLFUtility.CalcRang(mDragon.VictoryCount);
		mSkillDamage.text = SharedLogicQuery.Instance.Dragons.CalculateBaseSkillDamage(mDragon.TypeId, mSkillDef.SkillId, mDragon.Level, rank).ToString();
		mSkillIcon.LoadTexture(mSkillDef.IconId);
		ElementsDefinition elementByMask = ElementsHelper.GetElementByMask(mSkillDef.ElementType);
		// An ElementType of 0 shows the localized "none" text instead of an element name, but
		// elementByMask is still used for the icon below.
		mSkillElement.text = ((mSkillDef.ElementType != 0) ? elementByMask.Name : Locale.Instance.GetString("none"));
		string infoFormatKey = "skill_element_info";
		mSkillLevelLabel.Init(Locale.Instance.GetString("dlf_elements_caption") + " " + string.Format(Locale.Instance.GetString(infoFormatKey), mSkillElement.text + " - " + mSkillDef.SkillLevel + " " + Locale.Instance.GetString("dlf_skill_caption")));
		// Only the count that picks the plural ending is reduced, so 23 becomes 3 while 15 stays
		// 15; the text still shows the full CoolDown value.
		int pluralCount = mSkillDef.CoolDown;
		if (pluralCount > 20)
		{
			pluralCount %= 10;
		}
		string cooldownStringEnd = DragonCombatSkillsHelper.GetCooldownStringEnd(pluralCount);
		// A cooldown of 0 or less shows the "immediately" text in place of a number and unit.
		mSkillCooldownLabel.Init(Locale.Instance.GetString("dlf_cooldown_time", string.Empty) + ((mSkillDef.CoolDown > 0) ? string.Format(Locale.Instance.GetString(infoFormatKey), mSkillDef.CoolDown + " " + Locale.Instance.GetString(cooldownStringEnd)) : string.Format(Locale.Instance.GetString(infoFormatKey), Locale.Instance.GetString("dlf_immediately"))));
		if (mElementIcon != null)
		{
			mElementIcon.spriteName = elementByMask.GetIconByType(ElementIconType.SelectorIcon);
		}
		if (mElementObject != null)
		{
			HintManager.Instance.BindHint(mElementObject, elementByMask.Name);
		}
	}

	private void OnButtonCloseClick()
	{
		if (mElementObject != null)
		{
			HintManager.Instance.UnbindHint(mButtonClose);
		}
		Close();
	}

	private void OnButtonInfoClick()
	{
		if (LogFunnelEvent != null)
		{
			LogFunnelEvent();
		}
		// The caption comes from mCaptionSkillName, which Init filled with the same text as
		// mSkillName.
		DLFScreenSkillParamsMediator paramsScreen = GuiManager.I.ShowDialog<DLFScreenSkillParamsMediator>();
		paramsScreen.SetWindowCaption(mCaptionSkillName.text);
	}

	protected override void OnDispose()
	{
		LogFunnelEvent = null;
		base.OnDispose();
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Screen;
		}
	}
}
