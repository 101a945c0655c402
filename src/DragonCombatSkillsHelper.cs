/*
 * Provides static helpers for the dragon skill screens. They look up skill definitions by id in
 * the global definition store, fill or clear skill widgets, and compute skill damage and the
 * percentage gain from swapping one skill for another. Other helpers order skills by the
 * configured element order and then by level, price a training speed-up by its remaining hours,
 * and recreate a skill widget under a parent. Every id lookup scans the definition dictionary
 * linearly on each call.
 */
using System;
using System.Linq;

using UnityEngine;

using System.Collections.Generic;

public class DragonCombatSkillsHelper
{
    public static string GetCooldownStringEnd(int _cooldown)
    {
        string cooldownKey = string.Empty;

        // A cooldown of 1 or less, including negatives, gives the first key. Values from 2 to 4
        // give the second key, and 5 or more give the third.
        if (_cooldown < 2)
        {
            cooldownKey = "dlf_skill_cooldown_1";
        }
        else if (_cooldown < 5)
        {
            cooldownKey = "dlf_skill_cooldown_2";
        }
        else
        {
            cooldownKey = "dlf_skill_cooldown_3";
        }

        return cooldownKey;
    }

    /// <summary>
    /// When no definition has the id, the widget is left untouched. Passing _vacant as false shows
    /// the locked icon alongside the skill icon.
    /// </summary>
    public static void FillSkillItem(int _targetSkillId, DLFSkillItemMediator _targetItemWidget, bool _vacant = true)
    {
        DLFSkillDefiition skill = Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(delegate(DLFSkillDefiition x)
        {
            return x.SkillId == _targetSkillId;
        });

        if (skill != null)
        {
            _targetItemWidget.SkillID = _targetSkillId;
            _targetItemWidget.SkillName.text = Locale.Instance.GetString(skill.SkillName);

            if (_targetItemWidget.SkillIcon != null)
            {
                _targetItemWidget.SkillIcon.gameObject.SetActive(true);
            }

            if (_targetItemWidget.SkillIconLocked != null)
            {
                _targetItemWidget.SkillIconLocked.gameObject.SetActive(!_vacant);
            }

            // Training center widgets also receive the element type for their texture, while other
            // mediators get only the icon id.
            if (_targetItemWidget is DLFTrainingCenterSkillItem)
            {
                DLFTrainingCenterSkillItem tcItem = _targetItemWidget as DLFTrainingCenterSkillItem;
                tcItem.UpdateSkillTexture(skill.IconId, skill.ElementType);
            }
            else
            {
                _targetItemWidget.UpdateSkillTexture(skill.IconId);
            }
        }
    }

    /// <summary>
    /// Hides the icon, loader and texture and clears the name; the locked icon shows only when
    /// _locked is true. Unlike FillSkillItem, this helper has no null checks, so every referenced
    /// child must be assigned.
    /// </summary>
    public static void FillVacantSlotItem(DLFSkillItemMediator _targetItemWidget, bool _locked = false)
    {
        _targetItemWidget.SkillIcon.gameObject.SetActive(false);
        _targetItemWidget.SkillIconLocked.gameObject.SetActive(_locked);
        _targetItemWidget.SkillName.text = string.Empty;
        _targetItemWidget.SkillIconLoader.gameObject.SetActive(false);

        _targetItemWidget.SkillTexture.gameObject.SetActive(false);
    }

    public static double CalculateSkillDamage(DragonObjectModel _dragon, int _skillId)
    {
        DLFSkillDefiition skill =
            Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(delegate(DLFSkillDefiition x)
            {
                return x.SkillId == _skillId;
            });

        // The base damage comes from the dragon model, and an equipped armor adds its Attack on
        // top, e.g. 120 + 30 = 150.
        double damage = _dragon.ResultSkillDamage(skill);

        if (!_dragon.ArmorId.HasValue)
        {
            return damage;
        }

        // The armor id must refer to an ArmorModel in forge storage.
        ArmorModel armor = Locator.GlobalModel.ForgeStorage.Items[_dragon.ArmorId.Value] as ArmorModel;
        return damage + armor.Attack;
    }

    public static int CalculateSkillsImprovement(
        DragonObjectModel _dragon,
        int _replacedItemId,
        int _learnedItemId)
    {
        double learnedDamage = CalculateSkillDamage(_dragon, _learnedItemId);
        double replacedDamage = CalculateSkillDamage(_dragon, _replacedItemId);

        // The result is the percentage change relative to the replaced skill, rounded up. For
        // example, 150 against 120 gives 25, 130 against 120 gives 8.33 and returns 9, and 100
        // against 120 gives -16.67 and returns -16.
        float speedUp = (float)((learnedDamage - replacedDamage) * 100d / replacedDamage);

        return Mathf.CeilToInt(speedUp);
    }

    public static List<int> SortSkillIdsByElements(List<int> _ids)
    {
        List<DLFSkillDefiition> _skills = new List<DLFSkillDefiition>();

        // Each id is resolved to its definition, the definitions are sorted, and the ids are read
        // back in the new order; duplicate ids stay duplicated.
        foreach (var skillId in _ids)
        {
            _skills.Add(Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(x => x.Value.SkillId == skillId).Value);
        }

        _skills = SortSkillsByElements(_skills);

        return _skills.Select(x => x.SkillId).ToList();
    }

    // Sortings
    public static List<DLFSkillDefiition> SortSkillsByElements(List<DLFSkillDefiition> skills)
    {
        List<int> sortedElements = Locator.Def.DLFCommonDefinition.SkillsElementsOrder;

        // Sorts the passed list in place and returns that same list. Elements missing from the
        // configured order get index -1 and come first; ties within an element go by ascending
        // level.
        skills.Sort(delegate(DLFSkillDefiition skillA, DLFSkillDefiition skillB)
        {
            int sk = sortedElements.IndexOf(skillA.ElementType).CompareTo(sortedElements.IndexOf(skillB.ElementType));

            if (sk != 0)
            {
                return sk;
            }

            return skillA.SkillLevel.CompareTo(skillB.SkillLevel);
        });

        return skills;
    }

    public static int CalculateSpeedUpCost(DLFSkillDefiition skill, IObjectModel trainingCenterModel)
    {
        // The expiry date and the provider time are treated as milliseconds and reduced to whole
        // seconds.
        long secondsLeft = (long)(trainingCenterModel.StateExpiresDate - TimeProvider.Instance.GetTime()) / 1000L;
        TimeSpan time = TimeSpan.FromSeconds(secondsLeft);

        // The cost is the remaining hours rounded up, with a minimum of 1. For example, 5400 s is
        // 1.5 h and costs 2, while an already expired state with negative time costs 1.
        int cost = (int)Mathf.Ceil((float)time.TotalHours);

        return Mathf.Max(1, cost);
    }

    public static void CreateTCSkillGO(
        GameObject prefab,
        GameObject parent,
        ref DLFSkillItemMediator mSkillMediator)
    {
        // The previous instance is destroyed first, and the new mediator is written back through
        // the ref so the caller's field points at the new child.
        if (mSkillMediator != null)
        {
            UnityEngine.Object.Destroy(mSkillMediator.gameObject);
        }

        mSkillMediator = NGUITools.AddChild(parent, prefab).GetComponent<DLFSkillItemMediator>();
    }
}
