/*
 * Fills one row of a dragon's skill list. Init looks up the skill definition by id, sets the name
 * and icon, caches the dragon's base damage and maps the armor-arrow click. UpdateModifiers adds
 * the equipped armor's attack to that cached base and shows the arrow only for a positive bonus.
 * Clicking the arrow opens an OK dialog that states the bonus.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using System.Linq;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFDragonInfoListSkillsElementMediator), "DLFDragonInfoListSkillsElement")]
public class DLFDragonInfoListSkillsElementMediator : ViewBase
{
	[SerializeField]
	private UILabel mSkillName;

	[SerializeField]
	private UILabel mSkillDamage;

    [SerializeField]
    private UIButton mArmorModifierArrow;

    [SerializeField]
    private GameObject mBG;

	[SerializeField]
	private TextureLoaderMediator mSkillIcon;

	private double mBaseDamageValue;
    private DragonObjectModel mDragon;
    private double mArmorDamageBonus;

	public void Init(int _skill_Id, DragonObjectModel _dragon)
	{
        mDragon = _dragon;
        // This is a linear scan over every skill definition, and the first one with a matching id
        // wins. If none matches, Init throws before touching any UI.
        DLFSkillDefiition _skillModel = Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(skill => { return skill.SkillId == _skill_Id; });
        if (_skillModel == null) throw new Exception("DLFDragonInfoListSkillsElementMediator skill_Id is not exist:" + _skill_Id);
		mSkillName.text = Locale.Instance.GetString(_skillModel.SkillName); 

        // The base damage is computed once here. Later UpdateModifiers calls reuse it and
        // recompute only the armor part.
        mBaseDamageValue = _dragon.ResultSkillDamage(_skillModel);
        UpdateModifiers();

        Events.Map(mArmorModifierArrow.onClick, OnArmorModifierArrowClick);
        mSkillIcon.LoadTexture(_skillModel.IconId);
	}

    public void UpdateModifiers()
    {
        bool armorModifierApplied = mDragon.ArmorId.HasValue;
        if (armorModifierApplied)
        {
            ArmorModel armor = Locator.GlobalModel.ForgeStorage.Items[mDragon.ArmorId.Value] as ArmorModel;
            mArmorDamageBonus = armor.Attack;
        }
        else
        {
            mArmorDamageBonus = 0;
        }

        // The sum is truncated by the int cast, so a base of 120.7 plus armor of 15 is shown as
        // 135.
        mSkillDamage.text = ToolHelper.StringifyValue((int)(mBaseDamageValue + mArmorDamageBonus));

        // The arrow stays hidden when no armor is equipped or when the armor's attack is zero or
        // less.
        SetArmorModifierArrow(armorModifierApplied && mArmorDamageBonus > 0);
    }

    private void SetArmorModifierArrow(bool _active)
    {
        // While the arrow is visible, the label's right edge is anchored 45 units inside the
        // arrow. Otherwise it is anchored 23 units inside the background. ResetAnchors applies the
        // new target.
        mSkillDamage.rightAnchor.target = _active ? mArmorModifierArrow.transform : mBG.transform;
        mSkillDamage.rightAnchor.absolute = _active ? -45 : -23;
        NGUITools.SetActive(mArmorModifierArrow.gameObject, _active);
        mSkillDamage.ResetAnchors();
    }

    private void OnArmorModifierArrowClick()
    {
        // The bonus is read at click time, so the dialog shows the value from the most recent
        // UpdateModifiers call.
        double dmgBonus = mArmorDamageBonus;
        GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Get("dragon_info_armor_bonus_title"), Locale.Get("dragon_info_armor_bonus_text", dmgBonus), "close", false);
    }

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}
}
