/*
 * Implements a battle dialog listing the player's team dragons so one can be switched in. Init
 * rebuilds the list from the current battle and orders it by the player's BattleTeam. Each row's
 * click closes the dialog, and if another dragon was picked, it ends the player's turn and sends a
 * dragon change command. DragonModelData2 adapts a battle dragon model to the row's data
 * interface.
 */
using System.Collections.Generic;

using DLFUtils;

using UnityEngine;

using Garsatia;
using Garsatia.Gui;
using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.All, typeof(DLFDialogBattleDragonSelectionMediator), "DLFDialogBattleDragonSelection")]
public class DLFDialogBattleDragonSelectionMediator : ViewBase, IBackButtonHandler
{
	[SerializeField] private GameObject mPanel = null;
	[SerializeField] private GameObject mRootGrid = null;
	[SerializeField] private GameObject mItemPref = null;
	[SerializeField] private UIButton mBattonClose = null;

	private DLFBattleManagerViewController mBattleView;
	private IPlayerModel mPlayerModel;

	private List<DLFBattleDragonElementMediator> mElements = new List<DLFBattleDragonElementMediator> ();

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

    public override void OnCreate ()
	{
		Events.Map (mBattonClose.onClick, OnCloseButtonClick);
	}

	void OnCloseButtonClick()
	{
		Close ();
	}

	/// <summary>
	/// Can be called again on an open dialog: existing rows are removed before new ones are added.
	/// </summary>
	public void Init(DLFBattleManagerViewController _manager_view, bool _manual_change_dragon)
	{
        mBattleView = _manager_view;
		
		foreach (var view in mElements)
		{
			// Rows are detached before Destroy because Unity delays the destruction to the end of
			// the frame. Detaching removes them from the grid at once, so the Reposition below no
			// longer lays them out.
			view.transform.parent = null;
			Destroy(view.gameObject);
		}
		
		mElements.Clear ();
		mRootGrid.GetComponent<UIGrid> ().Reposition ();

		gameObject.SetActive (true);
		// The close button appears only when the player opens the dialog by choice, so a forced
		// change must be completed by picking a dragon.
		mBattonClose.gameObject.SetActive(_manual_change_dragon);

		mPlayerModel = Locator.Player;

		DLFBattleModel battle = mPlayerModel.Battles.CurrentBattle;
		Dictionary<string, DLFBattleDragonModel> battleDragons = battle.GetAllDragonsInTeam( battle.mCurPlayerDragon);

		List< int > battleTeam = Locator.Player.BattleTeam;
		// Rows follow the order of BattleTeam. For each team entry, the dragons are scanned for
		// one whose second part of the split battle id parses to that number. Dragons whose number
		// is not in BattleTeam get no row, and a non-numeric part makes int.Parse throw.
		for (int i = 0; i < battleTeam.Count; i++)
        {
			foreach (DLFBattleDragonModel _drg in battleDragons.Values)
			{
				int _id = int.Parse(DLFUtils.DLFUtility.SplitDrgonBattleId(_drg.id)[1]);
				if (_id == battleTeam[i])
				{
					DragonModelData2 data = new DragonModelData2 (_drg, _drg.id);
					AddItem (data);
				}
			}
		}

		UpdateOverlayDepths ();
	}
	
	void AddItem(DragonModelData2 _dragonModelData)
	{
		// Each row is subscribed to OnButtonPressed, and the grid is repositioned after every
		// addition.
		GameObject item = NGUITools.AddChild (mRootGrid, mItemPref);
		DLFBattleDragonElementMediator elem = (DLFBattleDragonElementMediator)item.GetComponent("DLFBattleDragonElementMediator");
		elem.SetDragon (_dragonModelData);
		
		elem.OnButtonSelectClick += OnButtonPressed;
		
		mElements.Add (elem);
		
		mRootGrid.GetComponent<UIGrid> ().Reposition ();
	}

	/// <summary>
	/// The panel is deactivated while the next free depth is calculated so that its own widgets are
	/// not counted. It is then shifted to that depth to draw above the rest.
	/// </summary>
	private void UpdateOverlayDepths()
	{
		var panel = mPanel;
		panel.SetActive(false);
		int depth = NGUITools.CalculateNextDepth(gameObject);
		panel.SetActive(true);
		NGUITools.AdjustDepth(panel, depth);
	}

	/// <summary>
	/// The dialog closes first. Picking the dragon that is already active does nothing more. Any
	/// other pick ends the player's turn before the change command is sent.
	/// </summary>
	public void OnButtonPressed(DLFBattleDragonElementMediator sender)
    {
		Close ();
		if (sender.mDragonData.TeamId != Locator.GlobalModel.PlayerModel.Battles.CurrentBattle.mCurPlayerDragon)
        {
			mBattleView.OnPlayerTurnOver ();
			DLFSharedLogicCommands.ChangeDragon(sender.mDragonData.TeamId);
		}
    }

	public void OnBackButton()
	{
	}
}

/// <summary>
/// Read-only adapter over a battle dragon model. Type, Elements and Icon come from its definition,
/// which is cached at construction. The other values come from the battle model, and TeamId is
/// supplied by the caller.
/// </summary>
public class DragonModelData2 : DLFBattleDragonElementMediator.IBattleDragonElementData
{
	private readonly DLFBattleDragonModel mBattleDragon;
	private readonly DragonDefinition mDef;
	private readonly string mTeamId;
	
	public DragonModelData2(DLFBattleDragonModel _bDragon, string _TeamId)
	{
		mBattleDragon = _bDragon;
		mTeamId = _TeamId;
		mDef = _bDragon.mDragonDef;
	}
	
	public DragonDefinition Def 
	{
		get { return mDef; }
	}
	
	public string TeamId 
	{
		get { return mTeamId; }
	}
	
	public string Id 
	{
		get { return mBattleDragon.id; }
	}
	
	public int Level 
	{
		get { return mBattleDragon.level; }
	}
	
	public string Name 
	{
		get { return mBattleDragon.Dragonname; }
	}
	
	public string Type 
	{
		get { return mDef.Name; }
	}
	
	public int CurHP 
	{
		get { return mBattleDragon.CurHP; }
	}

    public int Rank
    {
        get { return mBattleDragon.rang; }
    }
	
	public int MaxHP 
	{
		get { return mBattleDragon.max_hp; }
	}
	
	public int Elements 
	{
		get { return mDef.ElementTypes; }
	}
	
	public string Icon 
	{
		get { return mDef.IconId; }
	}

	public bool HasArmor
	{
		get
		{
			return mBattleDragon.HasArmor;
		}	
	}
}
