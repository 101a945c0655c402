using System.Collections.Generic;
using System.Linq;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


using Assets.Scripts.GameData;
using Assets.Scripts.GameData.Definitions;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.GameData.ViewModels.Base;

using StateAction = Assets.Scripts.GameData.ViewModels.Base.StateAction;

/// <summary>
/// Dialog where the player fills every dragon slot an obstacle or ruin needs before starting. Each
/// slot is Empty, Selected (a chosen owned dragon) or Bought (paid for, so no dragon id).
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(DialogObstacleCleanDragonSelectionMediator), "DialogObstacleCleanDragonSelection")]
public class DialogObstacleCleanDragonSelectionMediator :
		ViewBaseForViewModel<DialogObstacleCleanDragonViewModel>
	{
		[SerializeField] private UIButton mCloseButton;
        [SerializeField] private UIButton mInfoButton;
		[SerializeField] private UIButton mStartButton;
        [SerializeField] private UIButton mDonateButton;
		[SerializeField] private GameObject mListPrefab;
		[SerializeField] private GameObject mListContainer;
		[SerializeField] private RewardsElement mReward;
		[SerializeField] private ComplexLocalizedLabel mDescription;
		[SerializeField] private UILabel mStartButtonLabel;
		[SerializeField] private UILabel mRewardLabel;
		[SerializeField] private UILabel mHeaderLabel;
        [SerializeField] private UILabel mLeftTimeLabel;
        [SerializeField] private UILabel mSimpleDescriptionLabel;
        [SerializeField] private GameObject mCostWidgetPrefab;

		private const string LOCALE_GET_FOR_REAL_BALANCE = "get_for_real_balance";
		private string mHelperDescription;
		private string mHelperTitle;

		private DragonPreviewListMediator mList;
		/// <summary>
		/// One entry per slot, same order as the definition's NeedDragons; mSelectedItem and
		/// mSelectedDragons index into it.
		/// </summary>
		private List<DragonPeviewElementMediator.IDragonPreviewElementData> dragonData;
		private int mSelectedItem;
		/// <summary>
		/// Item ids chosen per slot, passed to the selection dialog; a bought slot is reset to 0.
		/// </summary>
		private int[] mSelectedDragons;
		private DragonObstacleMapObjectModel mModel;
	
		protected override void PrepareBindings()
		{
			Bind(() => SetHelperDecription, vm => vm.HelperDescription);
			Bind(() => SetHelperTitle, vm => vm.HelperTitle);
		}

		public override void OnCreate()
		{
			Events.Map(mStartButton.onClick, OnStart);
			Events.Map(mCloseButton.onClick, Close);
            
			mList = NGUITools.AddChild(mListContainer, mListPrefab).GetComponent<DragonPreviewListMediator>();
			mList.BaseDepth = NGUITools.CalculateNextDepth(gameObject);
            mList.OnItemSelected += OnCellSelected;
		    mList.OnInfoClicked += ShowDragonInfo;

			mRewardLabel.text = Locale.Instance.GetString("rewards_label");
			mStartButtonLabel.text = Locale.Instance.GetString("start_breed");
		}

	    private void ShowDragonInfo(DragonPeviewElementMediator.IDragonPreviewElementData _data)
	    {
            GuiManager.I.ShowDialog<DialogPerkInfoMediator>()
                .Init(DataCenter.ModelsPool.GetObjectModel(_data.DragonId) as DragonObjectModel);
	    }

	    private void OnStart() 
		{
		    ContinueStart();
		}

	    /// <summary>
	    /// Sends the DragonId of every slot; bought and empty slots carry the default id 0.
	    /// for_real is true only when starting after a purchase for real balance.
	    /// </summary>
	    private void ContinueStart(bool for_real = false)
	    {
            var res = new List<int>(dragonData.Count){};
            foreach (var d in dragonData)
            {
                res.Add(d.DragonId);
            }
            SharedLogicCommands.AddDragonToCleanObstacle(mModel, res.ToArray(),for_real);
            Close();
	    }
        
	    /// <summary>
	    /// Start stays disabled while any slot is still Empty; the donate button, when present,
	    /// follows the same state.
	    /// </summary>
	    private void UpdateStartButtonEnableState()
		{
			var enable = true;
			foreach (var d in dragonData)
			{
				if (d.State == DragonPeviewElementMediator.PreviewState.Empty)
				{
					enable = false;
				}
			}
			
			NGUIHelper.ButtonEnable(mStartButton, enable);
            if(mDonateButton!=null)NGUIHelper.ButtonEnable(mDonateButton, enable);
		}

		/// <summary>
		/// Unsubscribes from the list and the obstacle model, since the model outlives this dialog
		/// and would otherwise call back into a destroyed view. Closes every open dialog as well.
		/// </summary>
		protected override void OnDispose()
		{
			base.OnDispose();
            
            mList.OnItemSelected -= OnCellSelected;
		    mList.OnInfoClicked -= ShowDragonInfo;
            mList.Clear();
            
            mModel.OnBoughtDragonsChange -= OnBoughtDragonsChange;

			if (mDonateButton!=null)
			{
				Events.Unmap(mDonateButton.onClick, OnNotEnoughtResources);
			}

			GuiManager.I.Dialog.CloseAll(true);
		}
		
		public string SetHelperDecription
		{
			get { return mHelperDescription; }
			set { mHelperDescription = value; }
		}
		
		public string SetHelperTitle
		{
			get { return mHelperTitle; }
			set { mHelperTitle = value; }
		}

		/// <summary>
		/// Refreshes the view model first so the helper text and title bound to it are current
		/// before the helper dialog reads them.
		/// </summary>
		public void OnInfoButtonClick()
        {
            ViewModel.UpdateState();
            GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init(mHelperDescription, mHelperTitle);
        }

		/// <summary>
		/// Opens a selection dialog for one slot; the slot index is kept in mSelectedItem because
		/// the answer arrives later through events.
		/// </summary>
		private void OnCellSelected(DragonPeviewElementMediator.IDragonPreviewElementData _item, int _selectedItem)
		{
			var selectMediator = GuiManager.I.ShowDialog<DialogDragonSelectionMediator>();
		    selectMediator.SetHelperDecription("helper_obstacle_clean_description", "obstacles");
			var def = mModel.Definition as DragonObstacleDefinition;
			mSelectedItem = _selectedItem;

			var filter = new DragonSelectionFilter(def[mSelectedItem]);
		    var label = def.IsRuin ? "choose_dragon_for_repairing" : "choose_dragon_for_cleaning";
			selectMediator.Init(def.Name, Locale.Get(label), filter, false, "dragon_obstacle", def[mSelectedItem].SubstitutionCost, mSelectedDragons, DragonElementSortingHelper.CleanObstacleDragonSort);
            RegisterSelectionDialogEvents(selectMediator);
		}

        /// <summary>
        /// Every path out of the selection dialog (select, buy, close) unsubscribes, so one dialog
        /// never fires into this one twice.
        /// </summary>
        private void UnregisterSelectionDialogEvents(DialogDragonSelectionMediator selectionMediator)
        {
            selectionMediator.OnSelected -= OnDragonSelected;
            selectionMediator.DragonBought -= OnDragonBought;
            selectionMediator.CloseHandler -= OnCloseSelectionDialog;
        }

        private void RegisterSelectionDialogEvents(DialogDragonSelectionMediator selectionMediator)
        {
            selectionMediator.OnSelected += OnDragonSelected;
            selectionMediator.DragonBought += OnDragonBought;
            selectionMediator.CloseHandler += OnCloseSelectionDialog;
        }

        private void OnCloseSelectionDialog(ViewBase mediator)
        {
            UnregisterSelectionDialogEvents(mediator as DialogDragonSelectionMediator);
        }

	    /// <summary>
	    /// The buy command is sent here, but the slot view is refreshed only when the model raises
	    /// OnBoughtDragonsChange.
	    /// </summary>
	    private void OnDragonBought(DialogDragonSelectionMediator mediator, CostDefinition _cost)
		{
            UnregisterSelectionDialogEvents(mediator);
	        SharedLogicCommands.BuyObstacleDragon(mModel.ItemId,mSelectedItem);
            mSelectedDragons[mSelectedItem] = 0;
            UserEventLog.LogEvent(UserEventType.buy_obstacle_dragon, _cost.RealBalance, mModel.TypeId);
		}

        private void OnDragonSelected(DialogDragonSelectionMediator mediator)
        {
            UnregisterSelectionDialogEvents(mediator);
            var item = mediator.SelectedItem;
            var dragon = DataCenter.ModelsPool.GetObjectModel(item.Id) as DragonObjectModel;
            // Replaces only the chosen slot, then rebuilds the whole list from dragonData.
            dragonData[mSelectedItem] = new DragonsModel(dragon);
            mSelectedDragons[mSelectedItem] = dragon.ItemId;
            
            mList.Init(dragonData);
            UpdateStartButtonEnableState();
        }

		/// <summary>
		/// Must run before the dialog is used: it sets mModel, dragonData and mSelectedDragons that
		/// every handler relies on.
		/// </summary>
		public void Init(DragonObstacleMapObjectModel _obstacleModel)
		{
		    ViewModel.Init(_obstacleModel);

            var i = 0;
		    mModel = _obstacleModel;
            mModel.OnBoughtDragonsChange += OnBoughtDragonsChange;
			var def = mModel.Definition as DragonObstacleDefinition;
            dragonData = new List<DragonPeviewElementMediator.IDragonPreviewElementData>(def.NeedDragonsCount);
            mSelectedDragons = new int[def.NeedDragonsCount];
			mHeaderLabel.text = def.Name;

			foreach(var dragonFilter in def.NeedDragons)
			{
                var need = dragonFilter;
			    // A slot that is not empty in the model was already bought and shows as Bought;
			    // otherwise a placeholder is built.
			    if (!mModel.IsDragonSlotEmpty(i))
			    {
                    dragonData.Add(new DragonsModel(need, ViewModel.ReferencedDefinition.IsRuin));
			    }
			    else
			    {
                    var elements = 0;
                    string type = string.Empty;
                    int level = 0;
                    if (ViewModel.ReferencedDefinition.IsRuin)
                    {
			            // A ruin slot shows the first allowed dragon type with its name and level;
			            // an obstacle slot shows only the required elements.
			            var dragonDef = Locator.Def.Dragons.Find(x => x.TypeId == need.DragonIds[0]);
                        elements = dragonDef.ElementTypes;
                        type = dragonDef.Name;
                        if (need.Level != null)
                        {
                            level = (int)need.Level;
                        }
                    }
                    else
                    {
                        elements = need.Elements.GetValueOrDefault();
                    }
			        dragonData.Add(new DragonsModel(need.SubstitutionIcon, elements, type, level));
			    }
				++i;
			}

		    if (ViewModel.ReferencedDefinition.IsRuin)
            {
                mDescription.gameObject.SetActive(false);
                mLeftTimeLabel.gameObject.SetActive(true);
                mSimpleDescriptionLabel.gameObject.SetActive(true);
                mSimpleDescriptionLabel.text = def.Description;
                mStartButtonLabel.text = Locale.Instance.GetString("start_build_ruin");
                // Moves the list by the height of the simple description label to make room for
                // it.
                mListContainer.transform.localPosition = new Vector3(mListContainer.transform.localPosition.x,mListContainer.transform.localPosition.y + mSimpleDescriptionLabel.height, mListContainer.transform.localPosition.z);
            }
            else
            {
                mDescription.Init(def.Description);
            }

		    // Ruins show a cost to pay; obstacles show a reward instead.
		    if (ViewModel.ReferencedDefinition.IsRuin)
		    {
                InitNeeds(def.BuyCost);
                
		    }
		    else
		    {
                InitReward(def.Reward);
            }

			mList.Init(dragonData);
			UpdateStartButtonEnableState();
		}

		public override ViewType ViewType { get { return ViewType.Dialog; }}

	    public void Update()
	    {
	        base.Update();
            if (ViewModel.ReferencedDefinition.IsRuin)
            {
                UpdateTimeLabel();
            }
	    }

        private void UpdateTimeLabel()
        {
            // The label is rebuilt only when this string differs from its text. The text already
            // contains the time wrapped in a format string, so in practice it is rebuilt every
            // frame.
            string timeLeft = ViewModel.GetRuinTimeLeftToSwitch;
            if (timeLeft != mLeftTimeLabel.text)
            {
                mLeftTimeLabel.text = string.Format(Locale.Instance.GetString("ruin_dragons_left_time"), timeLeft);
            }
        }

        /// <summary>
        /// Raised after a slot purchase; only the slot last opened, mSelectedItem, is refreshed.
        /// </summary>
        private void OnBoughtDragonsChange(DragonObstacleMapObjectModel model)
	    {
            mModel = model;

	        if (!mModel.IsDragonSlotEmpty(mSelectedItem))
	        {
	            var def = mModel.Definition as DragonObstacleDefinition;
                dragonData[mSelectedItem] = new DragonsModel(def.NeedDragons[mSelectedItem], ViewModel.ReferencedDefinition.IsRuin);
	        }
            mList.Init(dragonData);
            UpdateStartButtonEnableState();
        }

		private void InitReward(RewardDefinition def)
		{
			if (def != null)
			{
				mReward.Init(def);
			}
		}

		/// <summary>
		/// Builds one cost widget per resource, plus in-game balance when it is above zero. Start
		/// is hidden and donate shown if any resource is short.
		/// </summary>
		private void InitNeeds(CostDefinition cost)
		{
			mReward.HideLabel();
            
			var enoughToStart = true;
			var costResources = cost.Resources.GetSorted();
			
			if (cost.GameBalance > 0)
			{
				costResources.Add("game_balance", cost.GameBalance);
			}

			var layout = mReward.GetLayout;			
			var count = costResources.Keys.Count;

			foreach (string resourceKey in costResources.Keys)
			{
				var costObj = NGUITools.AddChild(layout.gameObject, mCostWidgetPrefab);
                costObj.SetActive(true);
				var widget = costObj.GetComponent<CostWidget>();
				widget.NotEnoughColor = Color.red;
				// Widgets are narrowed to 75% when more than three costs are shown, e.g. a width
				// of 200 becomes 150.
				if (count > 3) widget.BackgroundWidth = (int)(widget.BackgroundWidth*0.75f);

				if (resourceKey == "game_balance")
				{
					widget.SetAtlasIcon("icon_money_mini");
					widget.SetSingleCost(ViewModel.Balance, costResources[resourceKey]);
					var balance = ViewModel.Balance;
					enoughToStart &= balance >= costResources[resourceKey];
				}
				else
				{
                    var resourceCount = ViewModel.ResourcesCount(resourceKey);
					enoughToStart &= resourceCount >= costResources[resourceKey];
					SetResourceIcon(widget, resourceKey, costResources[resourceKey]);
				}

                NGUITools.AdjustDepth(costObj, NGUITools.CalculateNextDepth(layout.gameObject));

				if (layout != null)
				{
					layout.AddLast(costObj.transform);
				}
			}

			layout.ResetElements();

			layout.Reposition();
			layout.repositionNow = true;
		    if (!enoughToStart)
		    {
		        // enoughToStart is false here, so Start is hidden and the donate button shown.
		        mStartButton.gameObject.SetActive(enoughToStart);
                mDonateButton.gameObject.SetActive(!enoughToStart);
                Events.Map(mDonateButton.onClick, OnNotEnoughtResources);
                mDonateButton.GetComponentInChildren<UILabel>()
                    .text = Locale.Instance.GetString(LOCALE_GET_FOR_REAL_BALANCE,
                        SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(cost));
		    }
		}

	    private void OnNotEnoughtResources()
	    {
	        var mediator = GuiManager.I.ShowDialog<DialogBuyForEssencesMediator>();
	        mediator.Init(ViewModel.ReferencedDefinition, BuyDialogType.UNDEFINED);
            // After a successful purchase the start is sent at once with for_real set.
            mediator.OnBuySuccess = b => ContinueStart(true);
	    }

		private void SetResourceIcon(CostWidget _widget, string _resourceId, long _cost)
		{
			_widget.SetIcon(ViewModel.IconKeyByResourceKey(_resourceId));
			_widget.SetCost(ViewModel.ResourcesCount(_resourceId), _cost);
            _widget.onResourceClick = _obj =>
            {
                Use<IResourceGUIHelper>().ShowResourceInfo(_resourceId);
            };
		}

		/// <summary>
		/// Preview data for one slot, whose constructor sets the state: Selected for an owned
		/// dragon, Bought for a paid slot, Empty for a placeholder.
		/// </summary>
		private class DragonsModel : DragonPeviewElementMediator.IDragonPreviewElementData
		{
		    public int Element { get; private set; }
		    public string Icon { get; private set; }
		    public string TypeId { get; private set; }
            public int DragonId { get; private set; }
            public int Level { get; private set; }

            public bool HaveInfo { get; private set; }
		    public DragonPeviewElementMediator.PreviewState State { get; private set; }

		    public DragonsModel(DragonObjectModel _dragon)
		    {
		        var def = _dragon.Definition;
		        var dragon = _dragon;
		        Element = def.ElementTypes;
		        Icon = def.IconId;
                DragonId = dragon.ItemId;
                TypeId = def.Name;
		        State = DragonPeviewElementMediator.PreviewState.Selected;
                HaveInfo = false;
                foreach (var perk in dragon.Perks)
                {
                    // HaveInfo is true only if the dragon has the obstacle_speed perk.
                    if (perk.Id == "obstacle_speed") HaveInfo = true;
                }

		    }

            public DragonsModel(DragonObstacleDefinition.DragonFilter def, bool _forRuin = false)
            {
                Level = 0;
                DragonDefinition dragonDef;
                if (!_forRuin)
                {
                    // The slot is matched by TypeId when given, otherwise by the first dragon with
                    // exactly the required element types.
                    dragonDef = def.TypeId !=
                                    null
                        ? Locator.Def.Dragons.Find(x => def.TypeId == x.TypeId)
                        : Locator.Def.Dragons.Find(x => x.ElementTypes == def.Elements.GetValueOrDefault());
                }
                else
                {
                    Level = def.Level != null ? (int) def.Level : 0;
                    dragonDef = Locator.Def.Dragons.Find(x => x.TypeId == def.DragonIds[0]);
                }
                TypeId = dragonDef.Name;
                Element = dragonDef.ElementTypes;
                Icon = def.SubstitutionIcon;
                State = DragonPeviewElementMediator.PreviewState.Bought;
            }

            public DragonsModel(string _icon, int _elements, string _type="", int _level = 0)
		    {
                // Empty slots always have a null icon; the _icon argument is not used.
                Icon = null;
                Element = _elements;
                TypeId = _type;
                Level = _level;
                State = DragonPeviewElementMediator.PreviewState.Empty;
            }

			public override string ToString()
		    {
				return "Dragon = " + Icon + " - " + Element + " - " + DragonId + " - " + State;
		    }
		}
	}
