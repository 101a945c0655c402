/*
 * Links a farm to the crop growing on it through CropId, which comes from crop_id in the initial
 * hash or in context updates. The crop model itself is looked up in a models pool each time it is
 * needed. Its state drives the click, speed-up, upgrade and blocking rules. While CropId is
 * non-zero the farm is blocked and cannot be upgraded.
 */
using System;
using System.Collections.Generic;

public class FarmMapObjectModel : MapObjectModel
{
    public FarmMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash)
        : base(definition, container, hash)
    {
    }

    public int CropId { get; private set; }

    public bool CropIsGrown
    {
        get
        {
            // A crop counts as grown in any state above 0; a missing or non-crop model counts as
            // not grown.
            var crop = this.Use<IDataCenter>().ModelsPool.GetObjectModel(CropId) as CropObjectModel;
            return crop != null && crop.StateId > 0;
        }
    }

    public override bool HasOnClickAction
    {
        get
        {
            if (CropIsGrown)
            {
                return true;
            }

            // A grown crop is always clickable; otherwise state 2 disables clicks.
            return StateId != 2 && base.HasOnClickAction;
        }
    }

    public override void Parse(AJSValue hash)
    {
        base.Parse(hash);
        if (hash != null && hash.HasProperty("crop_id"))
        {
            CropId = hash.GetProperty("crop_id").AsInt;
        }
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);

        if (splitPropertyName.Length == 4 && splitPropertyName[3] == "crop_id")
        {
            // The third path segment must be this farm's item id. A mismatch throws, and a
            // non-numeric segment makes Convert.ToInt32 throw.
            int objectItemId = Convert.ToInt32(splitPropertyName[2]);
            if (objectItemId == ItemId)
            {
                CropId = propertyValue.AsInt;

                if (OnCropChanged != null)
                {
                    OnCropChanged.Invoke(new MapObjectModelEvent(this));
                }
            }
            else
            {
                throw new Exception("Wrong object received ContextEvent!");
            }
        }
    }

    public event Action<MapObjectModelEvent> OnCropChanged;

    public override Dictionary<string, object> GetClickParams(IGameObjectsPool model)
    {
        if (CropId <= 0)
        {
            return new Dictionary<string, object>();
        }

        // Params are sent only while the crop is in state 1. For example, CropId 0 or a crop in
        // state 2 both yield an empty dictionary.
        var crop = model.GetObjectModel(CropId);
        if (crop == null || crop.StateId != 1)
        {
            return new Dictionary<string, object>();
        }

        return new Dictionary<string, object> { { "crop_id", model.GetObjectModel(CropId).TypeId } };
    }

    public override bool CanSpeedUpState()
    {
        // A planted crop that has not yet grown also allows speed-up.
        return base.CanSpeedUpState() || (CropId != 0 && !CropIsGrown);
    }

    public override bool IsInUpgradableState()
    {
        return base.IsInUpgradableState() && CropId == 0;
    }

    public override bool IsBlocked
    {
        get
        {
            return CropId != 0 || base.IsBlocked;
        }
    }

    public override string BlockedMessage
    {
        get
        {
            return CropId != 0 ? "block_crop" : base.BlockedMessage;
        }
    }
}
