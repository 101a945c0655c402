/*
 * Backs the screen for one habitat, whose model is set by Init; every member that reads
 * habitatModel needs Init first. It collects the habitat's money through a "collect" action and
 * lists the habitat's dragons with the highest level first. For each dragon it decides whether the
 * camera may move to it, or whether a notification or hurricane dialog should show instead. It
 * also decides whether to show the buy-egg button and gives the market filter for the habitat's
 * element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.GameData.ViewModels
{
    public class ScreenHabitatViewModel : MovableViewModel
    {
        /// <summary>
        /// Null until Init assigns it from the map object view's model.
        /// </summary>
        HabitatMapObjectModel habitatModel;

        public ScreenHabitatViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {

        }

        public void Init(IMapObjectView mapObjectView)
        {
            habitatModel = (HabitatMapObjectModel)mapObjectView.Model;
        }

        public bool IsAtHome()
        {
            return Use<ISocialManager>().IsAtHome;
        }

        public bool CanCollectReward()
        {
            return habitatModel.CanCollectReward;
        }

        public void CollectMoney()
        {
            // When the reward can't be collected or the money is zero or less, nothing is
            // dispatched.
            if (!CanCollectReward() ||
                habitatModel.GetCurrentMoney() <= 0) return;

            // The item_id and type_id keys tell the action dispatcher which habitat to collect
            // from.
            var settings = new Dictionary<string, object>()
            {
                {"item_id", habitatModel.ItemId},
                {"type_id", habitatModel.TypeId}
            };
            Use<IDataCenter>().ActionDispatcher.OnAction("collect", settings);
        }

        public DragonObjectModel[] GetDragons()
        {
            // The array is as long as DragonsId; because of the as cast, an entry is null when the
            // pooled model is not a DragonObjectModel.
            var dragonCountInBath = CountDragons();
            DragonObjectModel[] dragons = new DragonObjectModel[dragonCountInBath];
            for(int i = 0; i < dragonCountInBath; i++)
                dragons[i] = Use<IDataCenter>().ModelsPool.GetObjectModel(habitatModel.DragonsId[i]) as DragonObjectModel;
            Array.Sort<DragonObjectModel>(dragons, ComparisonDragons);
            return dragons;
        }

        /// <summary>
        /// Sorts by Level in descending order: level 5 against level 3 returns -1, so the level-5
        /// dragon comes first. Array.Sort is unstable, so dragons of equal level may appear in any
        /// order.
        /// </summary>
        int ComparisonDragons(DragonObjectModel _d1, DragonObjectModel _d2)
        {
            if (_d1.Level > _d2.Level)
                return -1;
            else if (_d1.Level == _d2.Level)
                return 0;
            else
                return 1;
        }

        public int CountDragons()
        {
            return habitatModel.DragonsId.Count;
        }

        bool IsBusy(DragonObjectModel dragon)
        {
            // A dragon counts as busy whenever it has any activity type.
            return dragon.ActivityType != null;
        }

        bool IsOnCurrentArchipelago(DragonObjectModel dragon)
        {
            // A dragon clearing a quest obstacle counts as on the current archipelago, without
            // comparing archipelagos.
            var dragonActionLocation = Use<IDataCenter>().ModelsPool.GetObjectModel(dragon.ActivityLocationId) as DragonQuestObstacleMapObjectModel;
            if (dragonActionLocation != null)
            {
                //Дракон сейчас убирает препятствие
                return true;
            }
            // Compares the archipelago of the activity location with that of the dragon's own
            // location, not with the navigation service's current archipelago.
            var locationArchipelagoId = Use<ISharedLogicQuery>().Map.GetArchipelagoIdByItemId(dragon.ActivityLocationId);
            var dragonArchipelagoId = Use<ISharedLogicQuery>().Map.GetArchipelagoIdByItemId(dragon.LocationId);
            return locationArchipelagoId == dragonArchipelagoId;
        }

        Vector3 GetCurrentDragonPosition(DragonObjectModel dragon)
        {
            var dragonActionLocation = (MapObjectModel)Use<IDataCenter>().ModelsPool.GetObjectModel(dragon.ActivityLocationId);
            // Adds half the width on x and z to reach the footprint centre: width 4 at (10,0,20)
            // gives (12,0,22). A missing width adds no offset.
            return dragonActionLocation.Position + new Vector3(dragonActionLocation.Definition.Width.GetValueOrDefault()/2.0f, 0, dragonActionLocation.Definition.Width.GetValueOrDefault()/2.0f);
        }

        public bool CanMoveCameraToDragon(DragonObjectModel dragon)
        {
            // For a busy dragon, this and ShouldShowNotificationDialog never both hold; an idle
            // dragon satisfies neither.
            return IsBusy(dragon) && IsOnCurrentArchipelago(dragon);
        }

        public void MoveCameraTo(DragonObjectModel dragon)
        {
            Vector3 moveCameraPosition = GetCurrentDragonPosition(dragon);
            Use<IGameCamera>().MoveTo(moveCameraPosition);
        }

        public bool ShouldShowNotificationDialog(DragonObjectModel dragon)
        {
            return IsBusy(dragon) && !IsOnCurrentArchipelago(dragon);
        }

        public bool ShouldShowDialogAboutHurricane(DragonObjectModel dragon)
        {
            var dragonView = Use<IMapView>().GetView(dragon.ItemId) as DragonObjectView;
            // True when the dragon has no view on the map, or when its view has no creature.
            return dragonView == null || dragonView.Creature == null;
        }

        public void DragonClickProcess(DragonObjectModel dragon)
        {
            TutorialLogger.Instance.LogEvent(TutorialLogger.GetEventId("show_dragon_{0}", dragon));
        }

        public bool ShouldShowBuyEggButton()
        {
            var habitatDefinition = (HabitatDefinition)habitatModel.Definition;
            // The button shows only at home, with a habitat state other than 0 and a free slot: 2
            // dragons with capacity 3 shows it, 3 with capacity 3 hides it.
            return IsAtHome() && habitatModel.StateId != 0 && CountDragons() < habitatDefinition.DragonCapacity;
        }

        public string GetBuyFilter()
        {
            var habitatDefinition = (HabitatDefinition)habitatModel.Definition;
            return MarketCategoriesFilters.ToFilter(habitatDefinition.ElementType);
        }

        public int CurrentMoney
        {
            get { return habitatModel.GetCurrentMoney(); }
        }

        public int MaxMoney
        {
            get { return habitatModel.MaxCash; }
        }

        public void GotoDragon(DragonObjectModel dragon)
        {
            // The activity location is selected first, and TryNavigateToMapObject is called after
            // it.
            Use<INavigationService>().SelectObject(dragon.ActivityLocationId, string.Empty);
            Use<INavigationService>().TryNavigateToMapObject();
        }
    }
}
