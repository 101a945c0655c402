/*
 * Turns a press and release on the same map object view into a click. The release raises OnClicked
 * and then calls SetTarget, which gathers click arguments from the model. Depending on map state,
 * it then opens the object's screen, moves the camera and sends a "click" action through the
 * shared controller. On the local map the action depends on the model type; on a friend's map only
 * habitats with a friend effect send one. UpdateTarget drives the same path without mouse input.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// Just click on object
/// </summary>
public class ClickTool : AToolBase
{
    private IMapObjectView _targetView;

    /// <summary>
    /// SetTarget reads its target from this field, not from its argument; OnClick and UpdateTarget
    /// fill it.
    /// </summary>
    protected IMapObjectView _clickedView;

    private int? _lastItemId;

    public ClickTool(IServiceContainer container)
        : base(container)
    {
    }

    public event Action<IMapObjectView> OnClicked;

    public override string Name
    {
        get
        {
            return "click";
        }
    }

    public override bool CancelsWhenDisabled
    {
        get { return false; }
    }

    public bool DisableMainScreenTransition { get; set; }

    public IMapObjectView TargetView
    {
        get { return _targetView; }
    }
    
    public override bool CapturedDrag
    {
        get { return false; }
    }
	
	public void UpdateTarget(IMapObjectView target)
	{
		_clickedView = target;
		SetTarget(target);	
	}
	
    public override void SetTarget(object target)
    {
		// With nothing to select, it logs an error and stops.
		if (_clickedView == null)
		{
			DebugLogs.D.LogError("Common", "ClickTool.cs | SetTarget() | Target is null for selection.");
			return;
		}
		
        _targetView = _clickedView;

        if (!_targetView.Initialized)
        {
            var dialogMediator = GuiManager.I.ShowDialog<global::DialogYesNoMediator>();
            dialogMediator.InitOK(Locale.Instance.GetString("loading_0"), 
                                  Locale.Instance.GetString("loading_in_progress"), 
                                  "close", false);
            
            // Logs the seconds since startup; a negative value is sent as null.
            float? sessionTime = (float)(DateTime.Now - UserEventLog.StartupTime).TotalSeconds;
            if (sessionTime.HasValue && sessionTime.Value < 0f)
                sessionTime = null;
            UserEventLog.LogEvent(UserEventType.uninited_item_click, sessionTime, new object[] { "click" });
            return;
        }

        if (_targetView.Model == null)
        {
            return;
        }

        // click params
        Dictionary<string, object> args = new Dictionary<string, object>
        {
            {"item_id", _targetView.Model.ItemId},
            {"type_id", _targetView.Model.TypeId},
        };

        // These are merged into the base arguments with Add, so a click parameter that repeats
        // "item_id" or "type_id" throws.
        foreach (var pair in _targetView.Model.GetClickParams(_container.Use<IDataCenter>().ModelsPool))
        {
            args.Add(pair.Key, pair.Value);
        }

        var model = _targetView.Model;

        if (model == null)
        {
            return;
        }

        if (model is BreedingPlaceMapObjectModel)
        {
            var breedingPlaceEgg = model as BreedingPlaceMapObjectModel;
            breedingPlaceEgg.MapView = _container.Use<IMapView>();
            breedingPlaceEgg.SharedController = _container.Use<ISharedController>();
        }

        var currentScreen = GuiManager.I.Screen.Current as IScreenMapObject;
        // Clicking the object whose screen is already open runs that screen's default action
        // instead, then returns to the main screen unless DisableMainScreenTransition is set.
        if (currentScreen != null && currentScreen.ItemId == _targetView.Model.ItemId)
        {
            currentScreen.MakeDefaultAction();
            
            if (!DisableMainScreenTransition)
                GuiManager.I.Screen.ShowMainScreen();
            return;
        }        
        
        // open screen or move camera
        if(_container.Use<ISocialManager>().MapState == MapSocialState.LOCAL_MAP)
        {
            // On the local map the screen always opens, and the camera moves only for objects
            // without a click action.
            _targetView.ShowScreen();

            if (!model.HasOnClickAction)
            {
                // if object only with click action, do not move camera
                _targetView.MoveCamera(_container.Use<IGameCamera>());
            }
        }
        else if(_targetView is HabitatMapObjectView)
        {
            // Off the local map, a habitat opens its screen and moves the camera only when it
            // cannot help the friend; otherwise handling continues to the friend-map branch below.
            if(!(_targetView as HabitatMapObjectView).CanHelpFriend)
            {
                _targetView.ShowScreen();
                _targetView.MoveCamera(_container.Use<IGameCamera>());
            }
        }
        else
        {
            // Any other object off the local map just returns to the main screen.
            GuiManager.I.Screen.ShowMainScreen();
            return;
        }

        // make click action
        if (_container.Use<ISocialManager>().MapState == MapSocialState.LOCAL_MAP)
        {         
            // Objects without a click action send nothing here, since their screen was already
            // opened above.
            if (model.HasOnClickAction)
            {
                if (model is BreedingPlaceMapObjectModel)
                {
                    var breedingPlace = model as BreedingPlaceMapObjectModel;

                    //place egg
                    var eggHelper = _container.Use<IEggHelper>();
                    // Once the egg is placed, a story is published with the type ids of the first
                    // and second dragons in DragonsId plus the breeding type, and only then is the
                    // click sent.
                    eggHelper.PlaceEgg((nurceryId) =>
                    {
                        string mother = _container.Use<IDataCenter>().ModelsPool
                            .GetObjectModel(breedingPlace.DragonsId[0]).TypeId;
                        string father = _container.Use<IDataCenter>().ModelsPool
                            .GetObjectModel(breedingPlace.DragonsId[1]).TypeId;
                        PublishHelper.PublishStory(StreamReason.COMPLETE_BREEDING, mother + "," + father + "," + breedingPlace.BreedingType);
                        
                        MakeClickAction(args);
                    });
                }
                else if (model is ForgeMapObjectModel && model.StateId == 4)
                {
                    // A forge in state 4 sends no click.
                    return;
                }
                // if amplifier in done state and has click reward - don't call click 
                else if (model is AmplifierMapObjectModel && 
                    model.StateId == 3 && 
                    (model.Definition as AmplifierDefinition).CollectReward != null)
                {
                    //ignore, do nothing
                    return;
                }
                else
                {
                    MakeClickAction(args);
                }
            }
        }
        //friend map
        else if (_container.Use<ISocialManager>().MapState == MapSocialState.FRIEND_MAP && _targetView is HabitatMapObjectView)
        {
            // On a friend's map, a habitat with a friend effect sends the click with the owner's
            // id and can_help, keeps the current screen, and then calls HelpFriend.
            HabitatMapObjectView view = _targetView as HabitatMapObjectView;
            bool hasFriendEffect = view.HasFriendEffect;
            if (hasFriendEffect)
            {
                args.Add("friend_id", _container.Use<ISocialManager>().MapOwnerId);
                args.Add("can_help", true);
                MakeClickAction(args, false);
                view.HelpFriend();
            }
        }
    }

    private void PublishStory(Dictionary<string, object> args)
    {
        //if habitat
        if(args.ContainsKey("crop_id"))
        {
            // A "crop_id" value that is not a string throws on this cast.
            var type = (string)args["crop_id"];
            PublishHelper.PublishStory(StreamReason.GET_FOOD, type);
        }
    }

    private void MakeClickAction(Dictionary<string, object> args, bool showMainScreen = true)
    {
        PublishStory(args);
        _container.Use<ISharedController>().OnAction("click", args);
        // The switch to the main screen is skipped when the caller asks for that, when the main
        // screen is already current, or when DisableMainScreenTransition is set.
        if (showMainScreen && !(GuiManager.I.Screen.Current is ScreenMainMediator) && !DisableMainScreenTransition)
        {
            GuiManager.I.Screen.ShowMainScreen();
        }
    }

    public override void ResetTarget()
    {
        _targetView = null;
        _clickedView = null;
    }

    public override void OnClick(MouseProxyEvent e)
    {
        // A new press clears the previous target and remembers the pressed view for OnRelease.
        _targetView = null;
        _clickedView = e.TargetView;
    }

    public override void OnRelease(MouseProxyEvent e)
    {
        // Only a release on the same view as the press counts. When both are null, OnClicked still
        // receives null and SetTarget logs its error.
        if (e.TargetView == _clickedView)
        {
            if (OnClicked != null)
            {
                OnClicked.Invoke(e.TargetView);
            }

			SetTarget(e.TargetView);
        }
    }

    public override bool Confirm()
    {
        // There is nothing to confirm or cancel, because the click is fully handled on release.
        return true;
    }

    public override void Cancel()
    {
    }
}
