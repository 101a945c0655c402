/*
 * A dragon list that allows several dragons to be selected at once. It keeps the chosen dragons in
 * a dictionary keyed by Id and caps their number with MaximumItemToSelect. InitMultiSelectList
 * clears that dictionary and marks the dragons whose ids are preselected. It then optionally sorts
 * the array in place and hands a copy to the base Init. Each selection change from the base list
 * goes through ChangeDragonSelection, which adds or removes the dragon and then calls
 * ImplementCallback. When Parent is set, it must be a DLFDialogSelectDragonsTeamMediator, because
 * CanSelectOneMore casts it to that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

public class DragonMultiSelectionListMediator : DragonSelectionListMediator {

    private Dictionary<Int32, IDragonElementData> mSelectedElements = new Dictionary<int, IDragonElementData>();
    private Int32 mSelectedItemsCounter = 0;
    #region properties

    public Int32 MaximumItemToSelect { get; set; }
    public ViewBase Parent { get; set; }

    /// <summary>
    /// Set at the start of InitMultiSelectList and cleared at the end of CheckElementsSelected, so
    /// it only covers the clear-and-mark phase.
    /// </summary>
    private Boolean mIsIniting = false;
    #endregion properties

    public void InitMultiSelectList(int showIndex, bool selectFirstAvailable, IDragonElementData[] filteredDragonDatas, IList<int> selectedItemsIDs, Func<IDragonElementData, IDragonElementData, Int32> sortComparer)
    {
        mIsIniting = true;
        ClearSelectedList();
        SetSelectedCounter(0);
        CheckElementsSelected(filteredDragonDatas, selectedItemsIDs);

        if (sortComparer != null)
        {
            // Sorting happens after the selection marks are applied and reorders the caller's
            // array as well.
            Array.Sort(filteredDragonDatas, (IDragonElementData m1, IDragonElementData m2) =>
            {
                return sortComparer(m1, m2);
            });
        }

        Init(filteredDragonDatas.ToArray(), 0, showIndex, selectFirstAvailable);
    }

    public void SetSelectedCounter(Int32 _cnt) 
    {
        mSelectedItemsCounter = _cnt;
    }

    private void ClearSelectedList()
    {
        mSelectedElements.Clear();
    }

    /// <summary>
    /// Dragon ids must be unique here, since Dictionary.Add throws on a repeated key. Elements
    /// whose ids are not listed keep their existing Selected flag.
    /// </summary>
    private void CheckElementsSelected(IDragonElementData[] dragons, IList<int> selectedItemsIDs) 
    {
        foreach (var element in dragons) {
            if (selectedItemsIDs.Contains(element.Id)) {
                element.Selected = true;
                mSelectedElements.Add(element.Id, element);
            }
            if (!selectedItemsIDs.Contains(element.Id) && mSelectedElements.ContainsKey(element.Id)) {
                mSelectedElements.Remove(element.Id);     
            }

        }

        mIsIniting = false;
    }

    protected override void OnSelectedChanged(IDragonElementData _dragon) {
        ChangeDragonSelection(_dragon);
    }

    /// <summary>
    /// A dragon enters the set only if it is flagged Selected, is not yet in it, and the cap allows
    /// one more; over the cap its flag is reset. Every other case clears the flag and removes the
    /// dragon, and removing a missing key does nothing.
    /// </summary>
    private void ChangeDragonSelection(IDragonElementData _dragon) {
        bool canSelectOneMore = CanSelectOneMore;

        if (!mSelectedElements.ContainsKey(_dragon.Id) && _dragon.Selected) {
            if (canSelectOneMore) {
                mSelectedElements.Add(_dragon.Id, _dragon);
                SelectedElement = _dragon;
            }
            else {
                _dragon.Selected = false;
            }
        }
        else {
            SelectedElement = _dragon;
            _dragon.Selected = false;
            mSelectedElements.Remove(_dragon.Id);
        }
        ImplementCallback(this);
    }

    /// <summary>
    /// The dragon is found among the selected values, so ChangeDragonSelection always takes its
    /// removal branch for it.
    /// </summary>
    public void DeselectDragon(int dragonId) {
        IDragonElementData dragon = mSelectedElements.Values.Where(d => d.Id == dragonId).FirstOrDefault();
        if (dragon != null) {
            ChangeDragonSelection(dragon);
        }
    }

    private bool CanSelectOneMore {
        get {
            // Recomputed on every read: 0 while initing or without a parent, otherwise the count
            // of nonzero ids the parent dialog holds.
            mSelectedItemsCounter = mIsIniting ? 0 : Parent == null ? 0 : ((DLFDialogSelectDragonsTeamMediator)Parent).ViewModel.SelectedDragonIds.Count(x => x != 0);
            // The larger of the local and parent counts is used. For example, with a cap of 3, two
            // local picks and three nonzero parent ids, 3 < 3 is false and nothing more can be
            // added.
            Int32 _currentSelected = Mathf.Max( mSelectedElements.Count, mSelectedItemsCounter);
            bool canSelectOneMore = _currentSelected < MaximumItemToSelect;
            // A cap of 0 means there is no limit.
            return MaximumItemToSelect == 0 ? true : canSelectOneMore;
        }
    }
}
