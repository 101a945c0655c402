/*
 * Flattens a crop definition into display data, looking up food yield and price by the crop's
 * TypeId in the farm definition. GrowTime is the first state's duration, 0 when that duration is
 * null, truncated to an int.
 */
using System.Collections.Generic;

class CropElementData : ICropElementData
{
    public CropElementData(CropDefinition _cropDef, FarmDefinition _farmDef)
    {
        CropDef = _cropDef;
        Name = _cropDef.Name;
        GrowTime = (int)CropDef.States[0].Duration.GetValueOrDefault();
        Icon = _cropDef.IconId;
        TypeId = _cropDef.TypeId;
        FoodAmount = _farmDef.CropsFood[TypeId];
        Price = _farmDef.CropsCost[TypeId];
    }

    public string Name { get; private set; }
    public GameCurrency Price { get; private set; }
    public int FoodAmount { get; private set; }
    public int GrowTime { get; private set; }
    public CropDefinition CropDef { get; private set; }
    public string Icon { get; private set; }
    public string TypeId { get; private set; }    
}
