/*
 * Event payload for map object changes that reads rotation and position from the model when
 * accessed, returning 0 and Vector3.zero if the model is not a MapObjectModel.
 */
using UnityEngine;



public class MapObjectModelEvent : ObjectModelEvent {

    public MapObjectModelEvent(MapObjectModel _model) : base(_model) {}
    public int Rotation {
        get {
            var dragonLocation = Model as MapObjectModel;
            return dragonLocation == null ? 0 : dragonLocation.Rotation;
        }
    }

    public Vector3 Coords {
        get { 
            var locationModel = Model as MapObjectModel;
            return locationModel == null ? Vector3.zero : locationModel.Position;
        }
    }
}
