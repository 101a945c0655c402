/*
 * Base view for one state of the training center dialog. ActivateState stores the training info,
 * shows the object and maps the change-dragon button so that it forwards to the screen mediator.
 * DeactivateState hides the object and unmaps the window events. Info buttons on skill items are
 * wired separately through ActivateInfoButton, which keeps each listener's delegate so that
 * UnmapItemsEvents can detach exactly those handlers. A click on an info button logs a funnel
 * event, finds the skill definition and opens a skill info dialog for the current target dragon.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DLFDialogTCState : ViewBaseForViewModel<DialogTCStateVM>
{
	[SerializeField] protected DLFScreenTrainingCenterMediator mDialogTC;
	[SerializeField] private UIButton mChangeDragonButton;
	/// <summary>
	/// Maps each info button listener to the delegate added to it, so the same delegate instance
	/// can be removed later; a listener already in the map is never subscribed twice.
	/// </summary>
	private Dictionary<UIEventListener, UIEventListener.VoidDelegate> mDelegates = new Dictionary<UIEventListener, UIEventListener.VoidDelegate>();
	protected int mLastDragonId;
	protected int mLastSkillToReplace;
	protected int mLastSkillToLearn;
	protected bool mInited;
	protected DLFTrainingInfo mCurrentTrainingInfo;

	public virtual void ActivateState(DLFTrainingInfo _trainingInfo)
	{
		mCurrentTrainingInfo = _trainingInfo;
		gameObject.SetActive(true);

		if(mChangeDragonButton != null)
		{
			Events.Map(mChangeDragonButton.onClick, OnDragonChangeRequested);
		}
	}

	public virtual void DeactivateState()
	{
		gameObject.SetActive( false );
		UnmapWindowEvents();
	}

	public void UnmapWindowEvents() 
	{
		Events.UnmapAll();
	}
	
	public void UnmapItemsEvents()
	{
		foreach (var delegatesPair in mDelegates)
		{
			// Removing works only because the stored instance is the one that was added; a freshly
			// built lambda would not match and would stay subscribed.
			delegatesPair.Key.onClick -= delegatesPair.Value;
		}
		mDelegates.Clear();
	}

	public virtual void DrawState() 
	{

	}

	#region User Interactions
	protected void OnDragonChangeRequested()
	{
		mDialogTC.OnDragonChangeRequested();
	}

	protected void ActivateInfoButton(int _targetSkillId, DLFSkillItemMediator _targetItemWidget)
	{
		var targetItemWidget = _targetItemWidget as DLFTrainingCenterSkillItem;
		if(targetItemWidget != null)
		{
			if(targetItemWidget.InfoButton != null)
			{
				targetItemWidget.SetInfoButtonActive(true);
				var listener = UIEventListener.Get(targetItemWidget.InfoButton.gameObject);
				if (!mDelegates.ContainsKey(listener))
				{
					// The lambda is stored before subscribing so that UnmapItemsEvents can detach
					// this exact instance.
					mDelegates[listener] = (obj) => OnSkillInfoClicked(targetItemWidget);
					listener.onClick += mDelegates[listener];
				}
			}
		}
	}

	protected void OnSkillInfoClicked(DLFTrainingCenterSkillItem _clickedObject)
	{
		UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "main_window_skill_info_0", "main_window"));
		// Skills is searched by SkillId rather than by key, and the Value of the first matching
		// entry is taken.
		var skillDef = Locator.Def.DLFSkillsDefinition.Skills.FirstOrDefault(skill => skill.Value.SkillId == _clickedObject.SkillID).Value;
		var skillInfoDialog = GuiManager.I.ShowDialog<DLFScreenSkillInfoMediator>();
		// mCurrentTrainingInfo is set only in ActivateState, so this handler relies on the state
		// having been activated first.
		skillInfoDialog.Init(skillDef, mCurrentTrainingInfo.TargetDragon);
		skillInfoDialog.LogFunnelEvent += () =>
		{
			UserEventLog.LogEvent(UserEventType.Funnel, 1, new FunnelEventType(FunnelObject.Training, "main_window_skill_info_1", "main_window"));
		};
	}

	#endregion

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}
}

public class DialogTCStateVM : ViewModelBase
{

	#region CTOR

	public DialogTCStateVM(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
	}

	#endregion
}
