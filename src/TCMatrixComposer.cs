/*
 * Builds the training center skill matrix: one column per element, each sorted by level, with the
 * columns ordered by the configured element order. It then gives every cell a display state based
 * on the dragon's element progress, its selected skills and the skill being replaced.
 * ComposeMatrix must run first, because it creates the shared skillsMatrix that
 * ComposeMatrixForSkill and GetSkillsColumn read. Element 0 is kept apart: it is shown only when
 * the replaced skill belongs to it, and in every other case only non-zero elements appear. Once
 * states are set, LevelOnly cells below an available cell in the same column are removed.
 */
using System;
using System.Linq;

using System.Collections.Generic;

// Matrix
public class TCMatrixComposer
{
    public enum SkillMatrixState
    {
        /// <summary>
        /// Every cell starts in LevelOnly, and cells that no branch updates stay in it.
        /// </summary>
        LevelOnly,
        Locked,
        LockedUsed,
        Unlocked,
        UnlockedHighlighted,
        MaxLearned
    };

    /// <summary>
    /// Pairs a definition with its display state; the state stays mutable while the definition is
    /// fixed after construction.
    /// </summary>
    public class SkillMatrixItem
    {
        public DLFSkillDefiition Skill { get; private set; }
        public SkillMatrixState State { get; set; }

        public SkillMatrixItem(DLFSkillDefiition _skill, SkillMatrixState _state)
        {
            Skill = _skill;
            State = _state;
        }
    }

    private List<DLFSkillDefiition> skillsToShow;
    private DLFSkillDefiition replacedSkill;
    private DragonObjectModel _dragon;
    
    /// <summary>
    /// This field is null until ComposeMatrix runs and is rebuilt from scratch on each call.
    /// </summary>
    private List<List<SkillMatrixItem>> skillsMatrix;

    public TCMatrixComposer(List<DLFSkillDefiition> _skillsToShow, DLFSkillDefiition _replacedSkill, DragonObjectModel dragon)
    {
        skillsToShow = _skillsToShow;
        replacedSkill = _replacedSkill;
        _dragon = dragon;
    }

    private List<SkillMatrixItem> GetSkillsColumn(int _elementType)
    {
        // Each column is created with one item, so column[0] identifies the column's element.
        return skillsMatrix.FirstOrDefault(column => column != null && column.Count > 0 && column[0].Skill.ElementType == _elementType);
    }

    private int GetMaxSkillLevel(List<DLFSkillDefiition> _skills)
    {
        // Returns 0 for null or empty input and otherwise the highest level, e.g. levels 3, 7 and
        // 5 give 7.
        if (_skills == null || _skills.Count == 0)
        {
            return 0;
        }

        int _maxLevel = _skills[0].SkillLevel;

        foreach (var skill in _skills)
        {
            if (skill.SkillLevel > _maxLevel)
            {
                _maxLevel = skill.SkillLevel;
            }
        }

        return _maxLevel;
    }

    public List<List<SkillMatrixItem>> ComposeMatrix()
    {
        skillsMatrix = new List<List<SkillMatrixItem>>();

        // A replaced skill of element 0 limits the matrix to element 0. A vacant slot, with no
        // replaced skill, or a replaced skill of any other element shows every element except 0.
        bool replacedFire = replacedSkill != null && replacedSkill.ElementType == 0;

        foreach (var skill in skillsToShow)
        {
            // Because && binds tighter than ||, this condition reads as (replacedFire and not 0)
            // or (not replacedFire and 0).
            if (replacedFire && skill.ElementType != 0 || !replacedFire && skill.ElementType == 0)
            {
                continue;
            }

            // Columns are created the first time an element is seen, and cells are appended in
            // input order until the sort below.
            var column = GetSkillsColumn(skill.ElementType);

            if (column != null)
            {
                column.Add(new SkillMatrixItem(skill, SkillMatrixState.LevelOnly));
            }
            else
            {
                List<SkillMatrixItem> _comparerColumn = new List<SkillMatrixItem>();
                _comparerColumn.Add(new SkillMatrixItem(skill, SkillMatrixState.LevelOnly));
                skillsMatrix.Add(_comparerColumn);
            }
        }

        foreach (var column in skillsMatrix)
        {
            column.Sort(delegate(SkillMatrixItem _skillA, SkillMatrixItem _skillB)
            {
                return _skillA.Skill.SkillLevel.CompareTo(_skillB.Skill.SkillLevel);
            });
        }

        // Elements missing from the configured order get index -1 and sort before the rest.
        skillsMatrix.Sort(delegate(List<SkillMatrixItem> _x, List<SkillMatrixItem> _y)
        {
            List<int> _sortedElements = Locator.Def.DLFCommonDefinition.SkillsElementsOrder;
            return _sortedElements.IndexOf(_x[0].Skill.ElementType).CompareTo(_sortedElements.IndexOf(_y[0].Skill.ElementType));
        });

        // A null replaced skill means a vacant slot is being filled.
        return ComposeMatrixForSkill(replacedSkill == null);
    }

    private List<List<SkillMatrixItem>> ComposeMatrixForSkill(bool _forVacantSlot)
    {
        DLFSkillElementProgressDefinition replacedSkillElementProgress = null;

        if (!_forVacantSlot)
        {
            replacedSkillElementProgress =
                _dragon.ElementsProgress.FirstOrDefault(x => x.ElementType == replacedSkill.ElementType);

            // With no progress in the replaced skill's element, the matrix is returned with every
            // cell still LevelOnly.
            if (replacedSkillElementProgress == null)
            {
                return skillsMatrix;
            }
        }

        List<TCMatrixComposer.SkillMatrixItem> _vacantSlots = new List<SkillMatrixItem>();

        foreach (var column in skillsMatrix)
        {
            foreach (var skillItem in column)
            {
                // ComposeMatrix already applied the same element 0 rules, so these three checks
                // skip no cell on this path.
                if (_forVacantSlot && skillItem.Skill.ElementType == 0)
                {
                    continue;
                }

                if (!_forVacantSlot && replacedSkill.ElementType == 0 && skillItem.Skill.ElementType != 0)
                {
                    continue;
                }

                if (skillItem.Skill.ElementType == 0 && (_forVacantSlot || replacedSkill.ElementType != 0))
                {
                    continue;
                }

                // Cells of the replaced skill's own element are judged against the dragon's
                // progress skill in that element. Cells of other elements go to the else branch.
                if (!_forVacantSlot && replacedSkill.ElementType == skillItem.Skill.ElementType)
                {
                    // The progress skill id must exist in the definitions, because .Value is read
                    // without a check.
                    var elementProgress =
                        Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(
                            x => x.Value.SkillId == replacedSkillElementProgress.SkillId);

                    // This is true when the replaced skill is itself the element's progress skill.
                    bool replacedSkillIsProgress = replacedSkillElementProgress.SkillId == replacedSkill.SkillId;
                    
                    // A selected skill turns most assigned states into LockedUsed. The case where
                    // the replaced skill is the top max skill is the exception, as it forces
                    // Locked.
                    bool isSkillSelected = _dragon.SelectedSkills.Contains(skillItem.Skill.SkillId);

                    // Max skills have a level listed in SkillsSublevels, and base skills sit one
                    // level above such a level. For example, with sublevels 5 and 10, levels 5 and
                    // 10 are max skills and levels 6 and 11 are base skills.
                    var _allMaxSkillsInElement = GetMaxSkillsInElement(skillItem);
                    var _skillsInElement = GetBaseSkillsInElement(skillItem);

                    int maxSkillLevel = GetMaxSkillLevel(_allMaxSkillsInElement);
                    var maxSkill = _allMaxSkillsInElement.FirstOrDefault(x => x.SkillLevel == maxSkillLevel);

                    // This case covers a max-level cell that is neither the level right after
                    // progress nor the replaced skill. For example, with progress 7 and sublevels
                    // 5 and 10, level 10 is the top and becomes Locked, while level 5 becomes
                    // Unlocked and available.
                    if (elementProgress.Value.SkillLevel + 1 != skillItem.Skill.SkillLevel &&
                        replacedSkill.SkillId != skillItem.Skill.SkillId &&
                        _allMaxSkillsInElement.Contains(skillItem.Skill))
                    {
                        if (skillItem.Skill.SkillLevel > elementProgress.Value.SkillLevel)
                        {
                            if (skillItem.Skill.SkillId == maxSkill.SkillId)
                            {
                                skillItem.State = 
                                    isSkillSelected ? 
                                        SkillMatrixState.LockedUsed : 
                                        SkillMatrixState.Locked;
                            }
                            else
                            {
                                skillItem.State = 
                                    isSkillSelected ? 
                                        SkillMatrixState.LockedUsed : 
                                        SkillMatrixState.LevelOnly;
                            }
                        }
                        else
                        {
                            skillItem.State =
                                isSkillSelected ? 
                                    SkillMatrixState.LockedUsed : 
                                    SkillMatrixState.Unlocked;

                            _vacantSlots.Add(skillItem);
                        }
                    }
                    else if (replacedSkill.SkillId == maxSkill.SkillId && replacedSkill.SkillId == skillItem.Skill.SkillId)
                    {
                        skillItem.State = SkillMatrixState.Locked;
                        _vacantSlots.Add(skillItem);
                    }
                    else if (replacedSkillIsProgress && skillItem.Skill.SkillLevel - replacedSkill.SkillLevel == 1)
                    {
                        skillItem.State = 
                            isSkillSelected ? 
                                SkillMatrixState.LockedUsed : 
                                SkillMatrixState.UnlockedHighlighted;

                        _vacantSlots.Add(skillItem);
                    }
                    else if (!replacedSkillIsProgress && skillItem.Skill.SkillId == replacedSkillElementProgress.SkillId)
                    {
                        skillItem.State =
                            isSkillSelected ?
                                SkillMatrixState.LockedUsed :
                                SkillMatrixState.UnlockedHighlighted;

                        _vacantSlots.Add(skillItem);
                    }
                    else if (_skillsInElement.Contains(skillItem.Skill) && skillItem.Skill.SkillLevel > elementProgress.Value.SkillLevel)
                    {
                        skillItem.State =
                            isSkillSelected ?
                                SkillMatrixState.LockedUsed :
                                SkillMatrixState.Locked;
                    }
                }
                else
                {
                    // For other elements, the reached level is the level of the dragon's progress
                    // skill there, or 0 when there is no progress.
                    var elementProgress = _dragon.ElementsProgress.FirstOrDefault(x => x.ElementType == skillItem.Skill.ElementType);
                    int elementLevel = 
                        elementProgress != null ? 
                            Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(x => x.Value.SkillId == elementProgress.SkillId).Value.SkillLevel : 0;

                    bool isSkillSelected = _dragon.SelectedSkills.Contains(skillItem.Skill.SkillId);

                    var _allMaxSkillsInElement = GetMaxSkillsInElement(skillItem);
                    var _skillsInElement = GetBaseSkillsInElement(skillItem);

                    int maxSkillLevel = GetMaxSkillLevel(_allMaxSkillsInElement);
                    var maxSkill = _allMaxSkillsInElement.FirstOrDefault(x => x.SkillLevel == maxSkillLevel);

                    // With no progress, level 1 becomes Unlocked but is not added to the available
                    // list.
                    if (elementLevel == 0 && skillItem.Skill.SkillLevel == 1)
                    {
                        skillItem.State = 
                            isSkillSelected ?
                                SkillMatrixState.LockedUsed :
                                SkillMatrixState.Unlocked;
                    }
                    else if (elementLevel == skillItem.Skill.SkillLevel)
                    {
                        skillItem.State = 
                            isSkillSelected ? 
                                SkillMatrixState.LockedUsed :
                                SkillMatrixState.Unlocked;

                        _vacantSlots.Add(skillItem);
                    }
                    else if (_allMaxSkillsInElement.Contains(skillItem.Skill))
                    {
                        // Max-level cells at or below the reached level become Unlocked and
                        // available. Above that level, the element's top max skill is Locked and
                        // other max skills stay LevelOnly.
                        if (elementLevel >= skillItem.Skill.SkillLevel)
                        {
                            skillItem.State = 
                                isSkillSelected ?
                                    SkillMatrixState.LockedUsed :
                                    SkillMatrixState.Unlocked;

                            _vacantSlots.Add(skillItem);
                        }
                        else if (skillItem.Skill.SkillId == maxSkill.SkillId)
                        {
                            skillItem.State =
                            isSkillSelected ?
                                    SkillMatrixState.LockedUsed :
                                    SkillMatrixState.Locked;
                        }
                        else
                        {
                            skillItem.State = 
                                isSkillSelected ?
                                    SkillMatrixState.LockedUsed :
                                    SkillMatrixState.LevelOnly;
                        }
                    }
                    else if (_skillsInElement.Contains(skillItem.Skill) && skillItem.Skill.SkillLevel > elementLevel)
                    {
                        skillItem.State =
                            isSkillSelected ?
                                SkillMatrixState.LockedUsed :
                                SkillMatrixState.Locked;
                    }
                }
            }
        }
        
        // For each available cell, every LevelOnly cell before it in its column is removed; after
        // the sort, those cells are lower in level. For example, in a column with levels 1, 2 and
        // 3 where only level 3 is Unlocked and available, levels 1 and 2 are dropped.
        foreach (var column in skillsMatrix)
        {
            foreach (var skillItem in _vacantSlots)
            {
                int index = column.IndexOf(skillItem);

                if (index != -1)
                {
                    List<TCMatrixComposer.SkillMatrixItem> toRemove = new List<SkillMatrixItem>();

                    for (int i = 0; i < index; i++)
                    {
                        if (column[i].State == SkillMatrixState.LevelOnly)
                        {
                            toRemove.Add(column[i]);
                        }
                    }

                    if (skillItem.State == SkillMatrixState.MaxLearned)
                    {
                        toRemove.Add(skillItem);
                    }

                    // Removals are collected first because the loop above reads the column by
                    // index.
                    foreach (var item in toRemove)
                    {
                        column.Remove(item);
                    }
                }
            }
        }

        return skillsMatrix;
    }

    private List<DLFSkillDefiition> GetBaseSkillsInElement(SkillMatrixItem _item)
    {
        // Base skills are the element's definitions whose level minus one is a configured
        // sublevel, e.g. sublevel 5 matches level 6.
        List<int> maxLevels = Locator.Def.DLFCommonDefinition.SkillsSublevels;

        return Locator.Def.DLFSkillsDefinition.Skills.Where(
            delegate(KeyValuePair<string, DLFSkillDefiition> x) 
            {
                return x.Value.ElementType == _item.Skill.ElementType && maxLevels.Contains(x.Value.SkillLevel - 1);
            }).Select(
            delegate(KeyValuePair<string, DLFSkillDefiition> x)
            {
                return x.Value;
            }
        ).ToList();
    }

    private List<DLFSkillDefiition> GetMaxSkillsInElement(SkillMatrixItem _item)
    {
        return GetMaxSkillsInElement(_item.Skill.ElementType);
    }

    private List<DLFSkillDefiition> GetMaxSkillsInElement(int _elementType)
    {
        // The search runs over all definitions, not only the shown skills, so the element's top
        // max skill may be absent from the matrix.
        List<int> maxLevels = Locator.Def.DLFCommonDefinition.SkillsSublevels;

        return Locator.Def.DLFSkillsDefinition.Skills.Where(
            delegate(KeyValuePair<string, DLFSkillDefiition> x) 
            {
                return x.Value.ElementType == _elementType && maxLevels.Contains(x.Value.SkillLevel);
            }).Select(
            delegate(KeyValuePair<string, DLFSkillDefiition> x)
            {
                return x.Value;
            }
        ).ToList();
    }
}
