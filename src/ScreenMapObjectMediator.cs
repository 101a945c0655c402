/*
 * Defines the view models behind map object screens, with ScreenMapObjectMediator as the generic
 * screen base bound to MovableViewModel. EmptyFakeVM holds the map view and reports whether the
 * object must be moved and which archipelago is the migration target. MovableViewModel adds
 * actions that each build a parameter dictionary and send it through ISharedController.OnAction,
 * or hand the object to the transfer service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Gui;
using UnityEngine;
using Object = System.Object;


public class ScreenMapObjectMediator : ScreenMapObjectMediatorViewModel<MovableViewModel>{}

public class EmptyFakeVM : ViewModelBase
{
    private IMapObjectView _mapView;

    public EmptyFakeVM( IServiceContainer container, IViewModelFactory factory )
        : base( container, factory )
    {
    }

    /// <summary>
    /// InitMapView must run first; the check looks for this object's item id among the buildings
    /// the market helper reports as needing a move.
    /// </summary>
    public Boolean NeedToMoveBuilding
    {
        get
        {
            var ids = Use<IMarketHelper>().GetNeedToMoveBuildings();
            return ids.Contains( _mapView.Model.ItemId );
        }
    }

    public String MigrationTargetArchipelago
    {
        get
        {
            return Use<IObjectTransferService>().MigrationTargetArchipelago;
        }
    }

    public void InitMapView( IMapObjectView mapView )
    {
        _mapView = mapView;
    }
}

public class MovableViewModel : EmptyFakeVM, IMovableViewModel
{
    public MovableViewModel( IServiceContainer container, IViewModelFactory factory )
        : base( container, factory )
    {
    }


    public SelecectedMapObjectResult SelectResult { get; set; }



    public void PutObject( IMovableObject objectToMove, String toArchipelagoId )
    {
        var objectService = Use<IObjectTransferService>();
        objectService.PutObject( objectToMove, toArchipelagoId );
    }

    public void Click( FarmMapObjectModel farmModel )
    {
        var clickParams = new Dictionary<String, Object>
        {
            { "item_id", farmModel.ItemId },
            { "type_id", farmModel.TypeId }
        };
        // The farm's own click parameters are merged after item_id and type_id, and Dictionary.Add
        // throws if either key appears again.
        foreach ( var farmParams in farmModel.GetClickParams( Use<IDataCenter>().ModelsPool )  )
        {
            clickParams.Add( farmParams.Key, farmParams.Value );
        }
        Use<ISharedController>().OnAction( "click", clickParams );
    }

    /// <summary>
    /// cleanFirRealBalance is sent as clean_for_real_balance alongside the item id and the
    /// definition's type id.
    /// </summary>
    public void CleanObstacle( IMapObjectModel mMapObjectModel, Boolean cleanFirRealBalance )
    {
        var clickParams = new Dictionary<String, Object>
        {
            { "item_id", mMapObjectModel.ItemId },
            { "type_id", mMapObjectModel.Definition.TypeId },
            { "clean_for_real_balance", cleanFirRealBalance }

        };
        Use<ISharedController>().OnAction( "clean_obstacle", clickParams );
    }

    public void BuyNextState( DragonObjectModel dragon )
    {
        // The dragon's current state id is sent together with its item and type ids and its
        // definition category.
        var dResponse = new Dictionary<String, Object>
        {
            { "item_id", dragon.ItemId },
            { "state_id", dragon.StateId },
            { "type_id", dragon.TypeId },
            { "category", dragon.Definition.Category },
        };
        Use<ISharedController>().OnAction( "buy_next_state", dResponse );
    }
}
