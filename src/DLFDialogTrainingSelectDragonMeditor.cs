/*
 * Shows a dialog listing the dragons that can go to training, filtered by element, and hands the
 * chosen dragon back to the object that opened it. OnCreate wires the buttons, the element filter
 * and the list events, and builds the level-based training filter; Init must then be called with
 * the initiator and a starting element index. Every filter change rebuilds the list through
 * SetSelected, which keeps the previous selection if that dragon is still in the new list and
 * restores the list's horizontal position. The choose button is enabled only while the list has a
 * selection. Confirming resolves the selected id to a dragon model, passes it to the initiator and
 * closes.
 */
using System.Linq;
using Scripts.Common.Helpers;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificViewAttribute(Garsatia.Core.Config.RunPlatform.All, typeof(DLFDialogTrainingSelectDragonMeditor), "DLFScreenTrainingSelectDragon")]
public class DLFDialogTrainingSelectDragonMeditor : ViewBase {
	private const string TC_HELPER_CONTENT = "helper_training_center_description";
	private const string TC_HELPER_HEADER = "dlf_training_center";

	#region Fields
	[SerializeField] private UIButton mChooseButton;

	[SerializeField] private UIButton mCrossCloseButton;

	[SerializeField] private DragonSelectionListMediator mList;
	[SerializeField] private UIWidget mListContainer;

	[SerializeField] private ElementsFilterMediator mElementsFilter;

	[SerializeField] private UIButton mHelpButton;
	#endregion

	#region Members
	private ITrainingCenterDragonSelectionInitiator mDialogInitiator;
	/// <summary>
	/// Element index given to Init; it seeds both the filter widget and the first list build.
	/// </summary>
	private int mFilterIndex;
	private TrainingFilter mFiler;
	/// <summary>
	/// Local x of the list as laid out, captured in OnCreate and written back after every rebuild
	/// so each new list starts at the same horizontal position.
	/// </summary>
	private float mListSPosition;
	#endregion

	#region Properties

	public override ViewType ViewType {
		get { return ViewType.Dialog; }
	}

	#endregion


	#region DLFDialog implementations

	public override void OnCreate() {
		Events.Map(mElementsFilter.onChange, onFilterChange);

		Events.Map(mCrossCloseButton.onClick, OnPressCloseButton);
		Events.Map(mChooseButton.onClick, OnPressChooseDragonButton);
		Events.Map(mHelpButton.onClick, OnHelpButtonClick);

		// Built once per dialog with the minimum training level from the common definition; every
		// list rebuild reuses it.
		mFiler = new TrainingFilter(DataCenter.Definitions.DLFCommonDefinition.DragonLevelForTrainingRequire);

		mList.OnElementSelectChanged += OnDragonSelectionChanged;
		mList.SetSize(mListContainer.width, mListContainer.height);

		mList.SetIsRankLabelVisible(true);

		mListSPosition = mList.transform.localPosition.x;
	}

	protected override void OnDispose() {
		if (mList != null)
			mList.Dispose();

		base.OnDispose();
	}

	#endregion

	/// <summary>
	/// UpdateChooseButton runs after the list is built so the button matches whatever selection
	/// SetSelected left.
	/// </summary>
	public void Init(ITrainingCenterDragonSelectionInitiator _dialogInitiator, int firstElement = 0) {
		mFilterIndex = firstElement;
		mDialogInitiator = _dialogInitiator;

		mElementsFilter.Init(DataCenter.Definitions.ElementsTable, mFilterIndex);

		UpdateListElements(mFilterIndex);
		UpdateChooseButton();
	}

	private void onFilterChange() {
		UpdateListElements(mElementsFilter.SelectedElement);
	}

	private void OnHelpButtonClick() {
		UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "choose_dragon_info", "choose_dragon"));
		var helper = GuiManager.I.ShowDialog<DialogHelperInfoMediator>();
		helper.Init(
			TC_HELPER_CONTENT,
			TC_HELPER_HEADER
		);

	}

	private void UpdateTrainingDragonSelection() {
		var helper = GuiManager.I.ShowDialog<DialogHelperInfoMediator>();
		helper.Init(
			TC_HELPER_CONTENT,
			TC_HELPER_HEADER
		);

	}

	private void OnDragonSelectionChanged(DragonSelectionListMediator _list) {
		UpdateChooseButton();
	}

	private void UpdateChooseButton() {
		mChooseButton.isEnabled = mList.SelectedElement != null;
	}

	/// <summary>
	/// The current selection's id is read before the rebuild so it can be reapplied to the new
	/// list; it is null when nothing is selected.
	/// </summary>
	private void UpdateListElements(int _elemFilter) {

		var selectedDragon = mList.SelectedElement != null
			? (int?) mList.SelectedElement.Id
			: null;

		SetSelected(_elemFilter, selectedDragon);
	}

	/// <summary>
	/// The selected dragon is matched by id in the unsorted list, and its index is taken with
	/// IndexOf after sorting. For example, if dragon 42 ends up at position 3, the list is
	/// initialised with 3 and dragon 42 is selected. If the new element filter drops dragon 42,
	/// nothing matches and the selection is cleared.
	/// </summary>
	public void SetSelected(int _elemFilter, int? currentSelectedDragonId) {
		var defaultDragonsList = Use<IDragonFiltrationHelper>().GetFilteredDragonDatasList(_elemFilter, true, mFiler);

		var selectedDragonData = currentSelectedDragonId == null
			? null
			: defaultDragonsList.FirstOrDefault(a => a.Id == currentSelectedDragonId.Value);

		defaultDragonsList.Sort(DragonElementSortingHelper.TrainingCenterDragonSort);

		mList.Init(defaultDragonsList.ToArray(), 0, selectedDragonData == null ? 0 : defaultDragonsList.IndexOf(selectedDragonData), false);

		if (selectedDragonData == null)
			mList.ClearSelected();
		else
			mList.SetSelected(selectedDragonData.Id);
		// Only x is reset; y keeps the list's current value.
		mList.transform.localPosition = new Vector2(mListSPosition, mList.transform.localPosition.y);

	}

	private void OnPressCloseButton() {
		UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "choose_dragon_close", "choose_dragon"));
		Close();
	}


	private void OnPressChooseDragonButton() {
		UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "choose_dragon_choice", "choose_dragon"));

		if (mList.SelectedElement != null) {
			// The pool model is cast through object to DragonObjectModel before it is passed to
			// the initiator.
			var dragon = (DragonObjectModel) (object) Locator.GlobalModel.ModelsPool.GetObjectModel(mList.SelectedElement.Id);

			mDialogInitiator.OnDragonSelected(dragon);

			Close();
		}
	}


	/// <summary>
	/// Checks run in a fixed order, so the first failing rule decides the result. A dragon below
	/// the minimum level that is also in storage reports Level. A null ActivityType means the
	/// dragon is free; Storage is tested first, and any other activity reports Activity.
	/// </summary>
	private class TrainingFilter : IDragonSelectionFilter {
		private readonly int mMinLevelForTraining;

		public TrainingFilter(int _minLevelForTraining) {
			mMinLevelForTraining = _minLevelForTraining;
		}

		public DragonAvailability CheckDragon(DragonObjectModel dragon) {
			if (dragon.Level < mMinLevelForTraining)
				return DragonAvailability.Level;

			if (dragon.ActivityType == DragonObjectModel.Activity.Storage)
				return DragonAvailability.Storage;

			if (dragon.ActivityType.HasValue)
				return DragonAvailability.Activity;

			return DragonAvailability.Available;
		}
	}
}
