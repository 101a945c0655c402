/*
 * Lets the player pick two dragons, one from each of two selection lists, and start breeding them
 * in a given cave. Init fills both lists and can scroll to, and optionally select, specific item
 * ids; each element filter control then rebuilds its own list. Each list owns a DragonFilter1 that
 * is linked to the other list's filter. Selecting a dragon stores it in that list's filter and
 * recomputes the availability flags of the opposite list. The breed button is enabled only while
 * both lists have a selection, and pressing it issues the breeding command, raises OnBreed and
 * closes the dialog.
 */
using System.Collections.Generic;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Scripts.Gui.Dialog.Wrappers;
using UnityEngine;


[PlatformSpecificView(RunPlatform.All, typeof(DialogBreedingSelectMediator), "DialogBreedingSelect")]
public class DialogBreedingSelectMediator : ViewBase
{
	/// <summary>
	/// Key prefix templates given to each list's tutorial registrator keep the ids of left and
	/// right elements apart; the other ids below name whole objects for the tutorial.
	/// </summary>
	private const string LEFT_ELEMNTS_LIST_ID_TEMPLATE = "DragonBreed_0_{0}";
	private const string RIGHT_ELEMNTS_LIST_ID_TEMPLATE = "DragonBreed_1_{0}";
	private const string LEFT_LIST_ID = "List_0";
	private const string RIGHT_LIST_ID = "List_1";
	private const string BREED_BUTTON_ID = "BreedButton";
	private const string HELPER_BREED_DRAGONS_DESCRIPTION = "helper_breed_dragons_description";
	private const string HELPER_BREED_DRAGONS_HEADER = "helper_breed_dragons_header";
	[SerializeField]
	private UIButton mCloseButton;
	[SerializeField]
	private UIButton mBreedButton;
	[SerializeField]
	private GameObject mListPrefab;
	[SerializeField]
	private GameObject mList1Container;
	[SerializeField]
	private GameObject mList2Container;
	[SerializeField]
	private GameObject mOverlayWidgets;
	[SerializeField]
	private ElementsFilterMediator mElementFilter1;
	[SerializeField]
	private ElementsFilterMediator mElementFilter2;

	private DragonSelectionListMediator _list1;
	private DragonSelectionListMediator _list2;

	/// <summary>
	/// _caveId is passed to the breeding command. _showItems holds the item ids from Init: index 0
	/// targets the left list and index 1 the right, and they are reused whenever a filter changes.
	/// </summary>
	private int _caveId;
	private int[] _showItems;

	/// <summary>
	/// Maps each list to its own filter, so handlers that receive only the list can find its
	/// filter; the map is emptied in OnDispose.
	/// </summary>
	private readonly Dictionary<DragonSelectionListMediator, DragonFilter1> _filters = new Dictionary<DragonSelectionListMediator, DragonFilter1>();

	public event System.Action OnBreed = () => { };

	/// <summary>
	/// Both lists are built here; OnCreate and Init then use _list1 and _list2 without null checks.
	/// </summary>
	private void Awake()
	{
		_list1 = CreateList(mList1Container);
		_list2 = CreateList(mList2Container);
	}

	/// <summary>
	/// Instantiates the list prefab under the container and sizes it to the container's UIWidget,
	/// so every container must carry a UIWidget.
	/// </summary>
	private DragonSelectionListMediator CreateList(GameObject container)
	{
		var mediator = NGUITools.AddChild(container, mListPrefab).GetComponent<DragonSelectionListMediator>();
		var widget = container.GetComponent<UIWidget>();
		mediator.SetSize(widget.width, widget.height);
		return mediator;
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}

	public override void OnCreate()
	{
		Events.Map(mCloseButton.onClick, Close);
		Events.Map(mBreedButton.onClick, OnBreedClick);
		Events.Map(mElementFilter1.onChange, OnFilter1Changed);
		Events.Map(mElementFilter2.onChange, OnFilter2Changed);

		var registrator = CreateRegistrator();
		registrator.AddToKeyPrefix(LEFT_ELEMNTS_LIST_ID_TEMPLATE);
		_list1.SetRegistrator(registrator);
		RegisterTutorialObject(LEFT_LIST_ID, _list1.gameObject);
		_list1.OnElementSelectChanged += OnListSelectChanged;

		registrator = CreateRegistrator();
		registrator.AddToKeyPrefix(RIGHT_ELEMNTS_LIST_ID_TEMPLATE );
		_list2.SetRegistrator(registrator);
		RegisterTutorialObject(RIGHT_LIST_ID, _list2.gameObject);
		_list2.OnElementSelectChanged += OnListSelectChanged;

		// Both filters start from the same AllowedBreed definitions, and cross-linking them lets
		// each filter reach the other.
		var filter1 = new DragonFilter1(this.DataCenter.Definitions.AllowedBreed);
		var filter2 = new DragonFilter1(this.DataCenter.Definitions.AllowedBreed);
		filter1.OtherFilter = filter2;
		filter2.OtherFilter = filter1;
		_filters[_list1] = filter1;
		_filters[_list2] = filter2;

		RegisterTutorialObject(BREED_BUTTON_ID, mBreedButton.gameObject);
	}

	protected override void OnDispose()
	{
		if (_list1 != null)
		{
			_list1.Dispose();
		}
		if (_list2 != null)
		{
			_list2.Dispose();
		}
		HintManager.Instance.UnbindHint(mCloseButton);
		_filters.Clear();
		base.OnDispose();
	}

	/// <summary>
	/// Rebuilds one list. elemFilter is a bitmask tested against each dragon's ElementTypes, and 0
	/// means no filtering: with elemFilter 4, a dragon with types 6 is kept (6 &amp; 4 = 4) and one
	/// with types 3 is skipped. The previous selection is saved before the filter's SelectedDragon
	/// is cleared, so CheckDragon runs with no selection stored for this list; the selection is
	/// restored by Id after Init.
	/// </summary>
	private void UpdateListElements(DragonSelectionListMediator list, int elemFilter, int showItemId = 0, bool selected = false)
	{
		var filter = _filters[list];
		var oldSelectedDragon = filter.SelectedDragon;
		filter.SelectedDragon = null;
		DragonModelData1 showItemElement = null;
		var dragons = new List<DragonModelData1>();
		foreach (var dragon in this.DataCenter.ModelsPool.Dragons)
		{
			if (elemFilter != 0)
			{
				var types = dragon.Definition.ElementTypes;
				if ((types & elemFilter) == 0)
				{
					continue;
				}
			}

			var entry = new DragonModelData1(dragon);
			entry.Availability = filter.CheckDragon(entry);
			dragons.Add(entry);
			if (showItemId != 0 && dragon.ItemId == showItemId)
			{
				showItemElement = entry;
				// A previous selection takes priority; otherwise, when selected is true, the shown
				// item becomes the selection.
				oldSelectedDragon = oldSelectedDragon ?? (selected ? entry : null);
			}
		}
		this.Use<IMarketInitializer>().UpdateMapOverrideItems();

		var nullDragons = dragons.FindAll((x) => x == null);
		if (nullDragons.Count > 0)
		{
			throw new System.Exception("Found NULL dragon element data in sort list!!! Need check!");
		}
		dragons.Sort((m1, m2) =>
		{
			return DragonElementSortingHelper.BreedingDragonSort(m1, m2);
		});

		// IndexOf runs after sorting, so the start index passed to Init is the shown item's
		// position in sorted order, or 0 when no item is shown.
		var start = showItemElement == null ? 0 : dragons.IndexOf(showItemElement);
		list.Init(dragons.ToArray(), 0, start, false);
		if (oldSelectedDragon != null)
		{
			list.SetSelected(oldSelectedDragon.Id);
		}
		// The opposite list's availabilities depend on this list's filter state, so they are
		// recomputed after every rebuild.
		UpdateAvailabilities(GetOppositeList(list));
	}

	/// <summary>
	/// Stores the new selection, which may be null, in this list's filter before re-evaluating the
	/// other list and the breed button.
	/// </summary>
	private void OnListSelectChanged(DragonSelectionListMediator list)
	{
		var filter = _filters[list];
		var element = list.SelectedElement as DragonModelData1;
		TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("select_for_breed_{0}", element?.Dragon));
		filter.SelectedDragon = element;
		UpdateAvailabilities(GetOppositeList(list));
		UpdateBreedButton();
	}

	private void UpdateBreedButton()
	{
		var enable = _list1.SelectedElement != null && _list2.SelectedElement != null;
		NGUIHelper.ButtonEnable(mBreedButton, enable);
	}

	private DragonSelectionListMediator GetOppositeList(DragonSelectionListMediator list)
	{
		if (list == _list1)
		{
			return _list2;
		}
		if (list == _list2)
		{
			return _list1;
		}
		// Only the two lists created in Awake are valid arguments.
		throw new System.Exception("Unknown dragon selection list");
	}

	/// <summary>
	/// Reads the Ids of both selections, sends the breeding command, then notifies OnBreed
	/// subscribers before closing.
	/// </summary>
	private void OnBreedClick()
	{
		if (_list1.SelectedElement == null || _list2.SelectedElement == null)
		{
			return;
		}
		TutorialLogger.Instance.LogEvent("start_breed");
		var leftDragonId = _list1.SelectedElement.Id;
		var rightDragonId = _list2.SelectedElement.Id;
		SharedLogicCommands.StartBreeding(_caveId, leftDragonId, rightDragonId);

		OnBreed();
		Close();
	}

	public void OnInfoButtonClick()
	{
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init(HELPER_BREED_DRAGONS_DESCRIPTION, HELPER_BREED_DRAGONS_HEADER);
	}

	/// <summary>
	/// With show ids, neither list is filtered by element, and each is positioned on its item:
	/// index 0 for the left list, and index 1 for the right only when exactly two ids are given.
	/// Without show ids, startFilter filters only the left list. Panel depths are then stacked
	/// above the dialog's own: at depth 10, the lists get 11 and 12 and the overlay 13, so the
	/// overlay draws above both lists.
	/// </summary>
	public void Init(int caveId, int[] showItemId = null, int startFilter = 0, bool selectShowItem = false)
	{
		_caveId = caveId;
		_showItems = showItemId;
		mElementFilter1.Init(DataCenter.Definitions.ElementsTable, startFilter);
		mElementFilter2.Init(DataCenter.Definitions.ElementsTable);
		if (showItemId != null && showItemId.Length > 0)
		{
			DebugLogs.D.Log("Common", $"showItemId[0] {showItemId[0]}");
			UpdateListElements(_list1, 0, showItemId[0], selectShowItem);
			if (showItemId.Length == 2)
			{
				UpdateListElements(_list2, 0, showItemId[1], selectShowItem);
			}
			else
			{
				UpdateListElements(_list2, 0);
			}
		}
		else
		{
			UpdateListElements(_list1, startFilter);
			UpdateListElements(_list2, 0);
		}
		UpdateBreedButton();
		var depth = GetComponent<UIPanel>().depth;
		_list1.GetComponent<UIPanel>().depth = depth + 1;
		_list2.GetComponent<UIPanel>().depth = depth + 2;
		mOverlayWidgets.GetComponent<UIPanel>().depth = depth + 3;
	}

	private void OnFilter1Changed()
	{
		if (_showItems != null && _showItems.Length > 0)
		{
			InitStartFilter(_list1, mElementFilter1.SelectedElement, _showItems[0]);
		}
		else
		{
			InitStartFilter(_list1, mElementFilter1.SelectedElement);
		}
	}

	private void OnFilter2Changed()
	{
		if (_showItems != null && _showItems.Length > 1)
		{
			InitStartFilter(_list2, mElementFilter2.SelectedElement, _showItems[1]);
		}
		else
		{
			InitStartFilter(_list2, mElementFilter2.SelectedElement);
		}
	}

	private void InitStartFilter(DragonSelectionListMediator list, int startFilter, int showItem = 0)
	{
		UpdateListElements(list, startFilter, showItem);
	}

	/// <summary>
	/// Skips a list whose Dragons is null; Init rebuilds the left list before the right one has
	/// ever been filled.
	/// </summary>
	private void UpdateAvailabilities(DragonSelectionListMediator list)
	{
		if (list.Dragons == null)
		{
			return;
		}
		var filter = _filters[list];
		foreach (DragonModelData1 element in list.Dragons)
		{
			element.Availability = filter.CheckDragon(element);
		}
	}
}
