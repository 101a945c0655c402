/*
 * Supplies the egg-fly animation with its map targets and its end signal. GetBreedingCavePosition
 * finds the first breeding-type map item that lies on the current archipelago and returns the
 * centre of its view. GetCurrentNurseryView returns the current archipelago's nursery only if that
 * nursery can take an egg or already holds the given dragon. StartBlinkMapButton publishes
 * AfterAnimationEggFlyFinished once the flight ends. Services are resolved through Use on every
 * call, so no state is kept between calls.
 */
using System;
using Assets.Scripts.Events;
using UnityEngine;

namespace Assets.Scripts.GameData.ViewModels
{
    public class EffFlyEffectViewModel : ViewModelBase
    {
        public EffFlyEffectViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public string CurrentArchipelago
        {
            get { return Use<INavigationService>().CurrentArchipelago; }
        }

        public IMapView MapView
        {
            get { return Use<IMapView>(); }
        }

        public IGuiManager GuiManager
        {
            get { return Use<IGuiManager>(); }
        }

        public void StartBlinkMapButton()
        {
            var ed = Use<IEventDispatcher>();
            // The event is published only when a dispatcher is registered; otherwise the call does
            // nothing.
            if (ed != null)
            {
                ed.Publish(new AfterAnimationEggFlyFinished());
            }
        }

        public Vector3? GetBreedingCavePosition()
        {
            var breedingPlaceMapItems = Use<IDataCenter>().ModelsPool.GetMapObjectsOfMapItemType("breed");
            // Stays 0 when no breeding item belongs to the current archipelago, and 0 is then the
            // id passed to GetView.
            var cavePos = 0;
            for (var i = 0; i < breedingPlaceMapItems.Count; i++)
            {
                if (Use<INavigationService>().CurrentArchipelago == Use<ISharedLogicQuery>().Map.GetArchipelagoIdByItemId(breedingPlaceMapItems[i]))
                {
                    cavePos = breedingPlaceMapItems[i];
                    break;
                }
            }
            var view = (BreedingPlaceMapObjectView)MapView.GetView(cavePos);
            // A missing view gives null, so the caller gets no flight target rather than a
            // position.
            if (view != null)
            {
                return view.CalcViewCenter();
            }
            return null;
        }

        public NurseryMapObjectView GetCurrentNurseryView(int created_dragon_id)
        {
            var nurseryItemId = this.Use<ISharedLogicQuery>().Map.TryFindNurseryInArhipelago(CurrentArchipelago);
            if (nurseryItemId != null){
                var view = MapView.GetView(nurseryItemId.Value);
                var nursery = view as NurseryMapObjectView;
                if (nursery != null)
                {
                    var nurseryModel = nursery.Model;
                    // A nursery qualifies when it has a free egg slot, or when the created dragon
                    // is already in its DragonsId, for example an egg that was placed earlier.
                    if (nursery.CanPlaceEgg || (nurseryModel != null && nurseryModel.DragonsId.Contains(created_dragon_id)))
                    {
                        return nursery;
                    }
                }
            }
            return null;
        }
    }
}
