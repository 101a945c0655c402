using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Garsatia.Gui;
using Garsatia.Core.Config;
using Scripts.Gui.Dialog.Wrappers;
using Assets.Scripts.GameData.ViewModels;

[PlatformSpecificView(RunPlatform.All, typeof(DLFDialogSelectDragonsTeamMediator), "DLFDialogSelectDragonsTeam")]
public class DLFDialogSelectDragonsTeamMediator : ViewBaseForViewModel<DLFDialogSelectDragonsTeamViewModel>
{
	// компоненты для обращения в инспекторе
	[SerializeField]
	private List<DLFDragonsTeamDragonSelectSlot>	mSelectedDragonsSlot = new List<DLFDragonsTeamDragonSelectSlot> ();  // массив выбранных слотов
	[SerializeField]
	private UIButton 	mCloseButton; 			// кнопка закрывания превью экрана конфигов команды дракона
	[SerializeField]
	private UIButton 	mApplySelectedDragonsButton;// кнопка, которая применит выбранные драконы для команды
	[SerializeField]
	private UILabel 	mApplySelectedLabel;		// лэйбл кнопки применения выбранной команды (чтобы можно было менять цвет)
	[SerializeField]
	private DragonMultiSelectionListMediator mList;// список, показывающий драконов для выбора команды
	[SerializeField]
	private UIWidget mParentListContainerSizeKeeper;
	[SerializeField]
	private ElementsFilterMediator mElementFilter;  		// кнопки фильтра по элементам на главной сцене + метод Open() открывающий попап
	[SerializeField]
	private GameObject mOverlayWidgets;			// виджет, который крепится к RenderTexture камере
	[SerializeField]
	private GameObject mDragonsTeamPreviewPrefab;			// префаб превью объекта, в котором будет жить камера
	[SerializeField]
	private UITexture	mRenderTexture;			// текстура, отображающая дракона из RenderTextureCamera
	[SerializeField]
	private UIButton   	mInfoButton;

	//================================================
	// ================ EVENTS ========================
	// ===============================================
	public event Action OnApprove;	// функция для каллбека для применения выбранной команды

	// ------------------------------------------
	// ------------------------------------------
	// ----- BINDINGS ---------------------------
	// ------------------------------------------
	// ------------------------------------------
	protected override void PrepareBindings()
	{
		Bind(()=>Slots, x=>x.DragonsViewModels);
		Bind(()=>ApplyEnabled, x=>x.IsApplyEnabled);
		Bind(()=>UpdateDragonsViewList, x=>x.FilteredDragons);
	}

	/// <summary>
	/// Only the setter matters, as a binding target; the getter always returns false.
	/// </summary>
	public bool ApplyEnabled
	{	
		// нам не нужен геттер
		get
		{
			return false;
		}
		set
		{
			mApplySelectedDragonsButton.isEnabled = value;
			mApplySelectedLabel.color = value ? Color.white : Color.gray;
		}
	}

	/// <summary>
	/// The drakons chosen for next battle
	/// </summary>
	private IList<DragonModelData3> Slots
	{
		get
		{
			return mSelectedDragonsSlot.Select(a=>a.mDragon).ToList();
		}
		set
		{
			// Пример работы: 
			// у нас есть список начальных значений в слотах выбранных команд БУДЕМ их пытаться найти и оставить на месте
			List<DragonModelData3> @field = value.Where(p=>p!=null).ToList();
			{
				// очищаем слоты, драконов которых нет в новом списке
				foreach (var slot in mSelectedDragonsSlot)
				{
					var tempslot = slot;
					var founddragon = @field.FirstOrDefault(p=>ReferenceEquals(p, tempslot.mDragon));
					if (founddragon == null)
					{
						slot.mDragon = null;
					}
					else
					{
						@field.Remove(founddragon);
					}
				}
			}
			// New dragons beyond the slot count are dropped without notice.
			foreach (var slot in mSelectedDragonsSlot)
			{
				if (slot.mDragon == null && @field.Any())
				{
					slot.mDragon = @field[0];
					@field.RemoveAt(0);
				}
			}
		}
	}
	/// <summary>
	/// Creates the interface
	/// </summary>
	public override void OnCreate()
	{
		// The preview camera renders into a new texture that the UI then shows.
		var texture = this.Use<IGuiManager>().CreateRenderTexture();
		ViewModel.RenderTextureCamera.PreviewCamera.targetTexture = texture;
		mRenderTexture.mainTexture = ViewModel.RenderTextureCamera.PreviewCamera.targetTexture;

		// подготовка фильтра по элементам
		mElementFilter.Init( DataCenter.Definitions.ElementsTable, ViewModel.FilterIndex );
		EventDelegate.Add( mElementFilter.onChange, OnFilterChange );

		Events.Map(mCloseButton.onClick, Close);
		if (mInfoButton!=null)
			Events.Map(mInfoButton.onClick, OnInfoButtonClick);
		Events.Map(mApplySelectedDragonsButton.onClick, OnApplyTeamButton);

		HintManager.Instance.BindHint(
			mApplySelectedDragonsButton,
			Locale.Get("dlf_select_dragons_for_battle"), 
			TextHintData.Align.Auto);
		HintManager.Instance.BindHint(
			mCloseButton,
			Locale.Get("close"), 
			TextHintData.Align.Auto);

		mList.SetIsRankLabelVisible(true);
		// This matches the three team slots.
		mList.MaximumItemToSelect = 3;
		mList.OnElementSelectChanged += OnDragonSelectionChanged;
		mList.Parent = this;
	}

	public override ViewType ViewType 
	{
		get { return ViewType.Dialog; }
	}

	public override void Update()
	{
		base.Update();
	}

	private void OnFilterChange()
	{
		ViewModel.FilterIndex = mElementFilter.SelectedElement;
		ViewModel.UpdateFilterIndex();
	}
	
	private void OnInfoButtonClick()
	{
		this.Use<IGuiManager>().ShowDialog<DialogHelperInfoMediator>(this, null, ShowMethod.AddFront).Init(
			"helper_dragons_choose_description", 
			"dlf_choose_dragons_to_team");
	}

	/// <summary>
	/// Initializes the data
	/// </summary>
    /// <param name="dragonId">Dragon id.</param>
	public void Initialize(int dragonId = 0)
	{
		if (mParentListContainerSizeKeeper != null)
			mList.SetSize(mParentListContainerSizeKeeper.width, mParentListContainerSizeKeeper.height);

		// превью драконов на сцене
		Camera previewCam = ViewModel.RenderTextureCamera.PreviewCamera;
		if (previewCam.targetTexture != null)
		{
			previewCam.gameObject.SetActive(true);
		}
		
		NGUITools.SetActive(ViewModel.RenderTextureCamera.ArrowPivot.gameObject, false);
		Transform[] pivots = ViewModel.RenderTextureCamera.TeamPivots;
		
		// заполняем данными команды
		for (int i = 0; i < mSelectedDragonsSlot.Count; i++)
		{
			// Setup reads pivots[i], so there must be at least as many team pivots as slots.
			mSelectedDragonsSlot[i].Setup(pivots[i]);
			
			// для нужных слотов добавляем данные	
			mSelectedDragonsSlot[i].mDragon = null;
			// Initialize subscribes again each time it runs, so it should run only once per dialog
			// to avoid repeated OnSlotButton calls.
			mSelectedDragonsSlot[i].OnPressSlotButton += OnSlotButton;
		}
		
		// The overlay is turned off while the next depth is measured, so its own widgets are not
		// counted and it ends up above the rest of the dialog.
		mOverlayWidgets.SetActive(false);
		var depth = NGUITools.CalculateNextDepth(this.gameObject);
		mOverlayWidgets.SetActive(true);
		NGUITools.AdjustDepth(mOverlayWidgets, depth);

		ViewModel.RecreateDragons();

		// Runs the filter once so the list is filled using the current filter index.
		OnFilterChange();
	}

	/// <summary>
	/// Setter only, as a binding target: each new filtered set rebuilds the list and keeps the view
	/// model's selected ids.
	/// </summary>
	private IDragonElementData[] UpdateDragonsViewList 
	{ 
		// нам не нужен геттер
		get 
		{ 
			return null; 
		}

		set 
		{
			mList.InitMultiSelectList(0, false, value, ViewModel.SelectedDragonIds,DragonElementSortingHelper.BattleDragonSort);
				
		}
	}

	// изменяет выделение отображаемого дракончика
	private void OnDragonSelectionChanged(DragonSelectionListMediator list)
	{
		IDragonElementData d = list.SelectedElement;
		// No element is selected, so there is nothing to add or remove.
		if (d == null)
		{
			return;
		}									
		
		if (d.Selected)
		{
			ViewModel.AddDragonToList(d.Id);
		}
		else 
		{
			ViewModel.RemoveDragonFromList(d.Id);
		}
	}

	// вызывается при подтверждении выбора драконов для команды
	private void OnApplyTeamButton()
	{
		ViewModel.AcceptTeam ();

		if (OnApprove != null)
		{
			OnApprove();
		}
		// The handler is cleared after firing, so a second apply can never approve twice.
		OnApprove = null;

		Close ();
	}

	// -------------------------------
	// ==== PRIVATE FUNCTIONS =========
	// -------------------------------
	private void OnSlotButton(DragonModelData3 dragon)
	{
		// Both the list and the view model are updated, so the checkmark and the team stay in
		// step.
		mList.DeselectDragon(dragon.Id);
		ViewModel.RemoveDragonFromList(dragon.Id);
	}
	protected override void OnDispose ()
	{
		base.OnDispose ();

		if (ViewModel.RenderTextureCamera != null)
			ViewModel.RenderTextureCamera.gameObject.SetActive(false);

		HintManager.Instance.UnbindHint( mApplySelectedDragonsButton );
		HintManager.Instance.UnbindHint( mCloseButton );

		if (mList != null)
		{
			mList.OnElementSelectChanged -= OnDragonSelectionChanged;
			mList.Dispose();
		}

		CloseHandler = null;
		
		// Removes the filter handler added in OnCreate, so the filter no longer calls into this
		// dialog after it is disposed.
		EventDelegate.Remove( mElementFilter.onChange, OnFilterChange );

		for (int i = 0; i < mSelectedDragonsSlot.Count; i++)
		{
			mSelectedDragonsSlot[i].ClearReferencedMeshesFromDragonModel();
		}
	}
}
