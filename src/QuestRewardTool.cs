/*
 * Lets the player position each building a quest rewards, one at a time, then claims the reward
 * with all positions in one "collect_quest_reward" action. SetTarget builds a RewardData entry per
 * building id and loads the first; SetCurrentReward creates a temporary model and view for an
 * entry. Each valid Confirm records coords and rotation; while entries remain, SaveFakeObject
 * leaves a copy of the placed object and a fake obstacle behind and the next entry loads. Cancel
 * and the final Confirm remove every copy and fake obstacle through DeleteFakeObjects.
 */
using System;
using System.Collections.Generic;
using Scripts.Common.Helpers;

public class QuestRewardTool : AMapToolBase
{
    private QuestDefinition _questDefinition;
    private List<RewardData> _rewards;
    private RewardData _currentReward;
    private bool _allSet;

    public QuestRewardTool(IServiceContainer container, IMapObjectDragger dragger) : base(container, dragger)
    {
    }

    public override string Name { get { return "buy"; } }

    public override bool CancelsWhenDisabled { get { return true; } }

    public override void SetTarget(object target)
    {
        _questDefinition = target as QuestDefinition;
        if (_questDefinition == null)
        {
            throw new Exception("_target for QuestRewardTool only can be of QuestDefinition type");
        }

        List<string> buildingsReward = _questDefinition.BuildingsReward;

        _rewards = new List<RewardData>();

        // Temporary item ids count down from -1, so three buildings get -1, -2 and -3; they key
        // the fake obstacles.
        int tmpItemId = -1;
        foreach (string buildId in buildingsReward)
        {
            var buildDef = _container.Use<IDataCenter>().Definitions.GetDefinition<MapObjectDefinition>(buildId);
            if (buildDef == null)
            {
                // An unknown building id aborts the whole target with an exception.
                throw new Exception("_target def in QuestRewardTool is not MapObjectDefinition");
            }

            _rewards.Add(
                new RewardData
                    {
                        Placed = false,
                        Definition = buildDef,
                        Coords = UnityEngine.Vector2.zero,
                        Rotation = 0,
                        ItemId = tmpItemId
                    }
                );

            tmpItemId--;
        }

        SetCurrentReward(0);
    }

    /// <summary>
    /// index must lie within _rewards. The entry's model gets state_id 2 at a valid position from
    /// the dragger, world z going into y.
    /// </summary>
    private void SetCurrentReward(int index)
    {
        _currentReward = _rewards[index];

        _targetDefinition = _currentReward.Definition;

        var pos = _dragger.GetValidPosition(_targetDefinition);

        var itemId = _currentReward.ItemId;

        var data = JsHelper.JSValueUtil(_container.Use<IConfig>().Factory).ConvertToJsValue(new Dictionary<string, object>
        {
            {"type_id", _targetDefinition.TypeId},
            {"item_id", itemId},
            {"coords", new Dictionary<string, float>
                {
                    {"x", pos.x},
                    {"y", pos.z}
                }
            },

            {"state", new Dictionary<string, int>
                {
                    {"state_id", 2}
                }
            }
        });
        _targetModel = (MapObjectModel)_container.Use<IObjectModelFactory>().Create(_targetDefinition, data);
        _container.Use<IConfig>().Factory.ReleaseObject(data);

        if (_targetModel == null)
        {
            throw new Exception("Can't create model in QuestRewardTool");
        }

        var view = _container.Use<IMapFactory>().CreateView(_targetModel) as IMapObjectView;
        // _targetView is only set when Init calls back, so the shader, highlight, camera move and
        // validation all wait for it.
        view.Init(v =>
        {
            _targetView = view;
            if (_targetView == null)
            {
                throw new Exception("Can't create view in QuestRewardTool");
            }

            SetEditObjectShader();
            _container.Use<IMapView>().AddObjectView(_targetView);
            CreateHighlight();
            MoveCameraToObject(pos, _targetDefinition);
            _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), _targetModel.ItemId);
        });
    }

    public override void ResetTarget()
    {

    }

    public override bool CapturedDrag
    {
        get { return true; }
    }

    public override void OnClick(MouseProxyEvent e)
    {
        if (e.TargetView != _targetView)
        {
            return;
        }
        _dragger.StartDrag(_targetView, _targetModel.Definition.ObstacleType.GetValueOrDefault(), false, false);
    }

    public override void OnRelease(MouseProxyEvent e)
    {
        if (e.TargetView != _targetView)
        {
            return;
        }
        _dragger.StopDrag();
    }

    /// <summary>
    /// Becomes true when the last entry is confirmed and stays so until ResetState.
    /// </summary>
    public bool AllSet { get { return _allSet; } }

    public void ResetState()
    {
        _allSet = false;
    }

    public override bool Confirm()
    {
        if (_dragger.IsValidPosition)
        {
            // RewardData is a class, so recData is the same object as _currentReward and the
            // coords land on the current entry.
            RewardData recData = _currentReward;
            recData.Coords = new UnityEngine.Vector2(_targetView.Position.x, _targetView.Position.z);
            _currentReward.Rotation = _targetView.Rotation;
            _currentReward.Placed = true;

            // The next index follows the entry's place in the list; confirming entry 1 of 3 loads
            // entry 2.
            int nextIndex = _rewards.IndexOf(_currentReward) + 1;
            if (nextIndex < _rewards.Count)
            {
                SaveFakeObject();
                FxSoundManager.Instance.SoundManager.Play("click");
                SetCurrentReward(nextIndex);
            }
            else
            {
                _allSet = true;

                // This also removes the live view of the last entry.
                DeleteFakeObjects();

                // Entries are keyed "0", "1", ... in list order; coords are cast to int, which
                // truncates, e.g. 7.9 becomes 7.
                var rewards = new Dictionary<string, object>();
                for (int i = 0; i < _rewards.Count; ++i)
                {
                    RewardData r = _rewards[i];
                    rewards.Add(i.ToString(),
                        new Dictionary<string, object>
                            {
                                {"coords", new Dictionary<string, object>
                                             {
                                                 {"x", (int) r.Coords.x},
                                                 {"y", (int) r.Coords.y}
                                             }
                                },

                                {"rotation", r.Rotation}
                            });
                }

                var data = new Dictionary<string, object>
                               {
                                   {"quest_id", _questDefinition.TypeId},
                                   {"data", rewards}
                               };

                _dragger.DestroyHighlights();
                FxSoundManager.Instance.SoundManager.Play("click");
                _container.Use<ISharedController>().OnAction("collect_quest_reward", data, false);
            }
        }
        else
        {
            FxSoundManager.Instance.SoundManager.Play("decline");
        }
        // Returns true even for an invalid position, where only the decline sound plays and the
        // entry stays put.
        return true;
    }

    public override void Cancel()
    {
        // The decline sound plays even when there is nothing to tear down.
        FxSoundManager.Instance.SoundManager.Play("decline");
        if (_targetView == null)
        {
            return;
        }
        _dragger.StopDrag();
        _dragger.DestroyHighlights();
        DeleteFakeObjects();
    }

    /// <summary>
    /// Freezes the placed entry: its footprint becomes a fake obstacle under its temporary id, its
    /// game object is cloned without the drag highlight child, and the live view is removed and
    /// destroyed.
    /// </summary>
    private void SaveFakeObject()
    {
        RemoveHighlight();

        MapRect grid = _targetView.GetGridBounds();
        var obstacle = new ObstacleRect {X = grid.X, Y = grid.Y, Width = grid.Width, Height = grid.Height};
        _container.Use<IDataCenter>().MapObstaclesProxy.AddFakeObstacleRect(_targetModel.ItemId, obstacle);

        _currentReward.View = UnityEngine.Object.Instantiate(_targetView.GameInstance);
        UnityEngine.Object.Destroy(_currentReward.View.transform.FindChild("DragHighlight(Clone)").gameObject);

        _container.Use<IMapView>().RemoveObjectView(_targetView);
        _targetView.Destroy();
        _targetView = null;
    }

    /// <summary>
    /// Destroys every saved copy and removes the fake obstacle of every entry, placed or not, then
    /// the live view if one remains.
    /// </summary>
    private void DeleteFakeObjects()
    {
        RemoveHighlight();
        foreach(RewardData r in _rewards)
        {
            if (r.View != null)
            {
                UnityEngine.Object.Destroy(r.View);
                r.View = null;
            }
            _container.Use<IDataCenter>().MapObstaclesProxy.RemoveFakeObstacleRect(r.ItemId);
        }

        if (_targetView != null)
        {
            _container.Use<IMapView>().RemoveObjectView(_targetView);
            _targetView.Destroy();
            _targetView = null;
        }
    }

    public override void AdditionalAction(AdditionalAction action)
    {
        base.AdditionalAction(action);
        if (action == global::AdditionalAction.ROTATE)
        {
            // Placement is re-validated after a rotation.
            _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), 0);
        }
    }

    /// <summary>
    /// One rewarded building: its temporary id, whether it is placed, where, with which rotation,
    /// and the cloned game object left on the map.
    /// </summary>
    private class RewardData
    {
        public RewardData() { }

        public int ItemId { get; set; }

        public bool Placed { get; set; }

        public MapObjectDefinition Definition { get; set; }

        public UnityEngine.Vector2 Coords { get; set; }

        public int Rotation { get; set; }

        public UnityEngine.GameObject View { get; set; }
    }
}
