/*
 * Describes a farm and the crops it can grow, with per-farm cost and food multipliers. Parse
 * records the crop ids and any multiplier_cost or multiplier_food values from the crops hash.
 * SetCrops must then be called with the crop definitions to link them and fill CropsCost and
 * CropsFood with scaled values. Until SetCrops runs, Crops is null and both public dictionaries
 * are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class FarmDefinition : MapObjectDefinition
{
    private List<String> mCropNames;
    /// <summary>
    /// Filled by SetCrops. An existing entry is never overwritten, so a second SetCrops call keeps
    /// the first values.
    /// </summary>
    public  Dictionary<String, GameCurrency> CropsCost = new Dictionary<string, GameCurrency>();
    public  Dictionary<String, int> CropsFood = new Dictionary<string, int>();
    /// <summary>
    /// Multipliers keyed by crop id; a crop without an entry is scaled by 1.
    /// </summary>
    private Dictionary<String, float> mDictionaryCostMultipliers = new Dictionary<string, float>();
    private Dictionary<String, float> mDictionaryFoodMultipliers = new Dictionary<string, float>();

	public FarmDefinition(String typeId, AJSValue hash, IDefGenerator generator)
		: base(typeId, hash, generator)
	{
		Parse(hash);
	}

    public Dictionary<String, CropDefinition> Crops { get; private set; }

    public List<String> CropIds
    {
        get
        {
            return mCropNames;
        } 
    }

	protected void Parse(AJSValue hash)
	{
        AJSValue cropsHash = hash["crops"];
        // The crop ids are the property names of the crops hash, in the order GetPropertyNames
        // returns them.
        mCropNames = cropsHash.GetPropertyNames();

        foreach (String name in mCropNames)
        {
            AJSValue crop = cropsHash[name];

            if (crop.HasProperty("multiplier_cost"))
            {
                AddToDictionaryMultipliers(name, crop, "multiplier_cost", mDictionaryCostMultipliers);
            }

            if (crop.HasProperty("multiplier_food"))
            {
                AddToDictionaryMultipliers(name, crop, "multiplier_food", mDictionaryFoodMultipliers);
            }
           
        }
 
	}

    private void AddToDictionaryMultipliers(String cropName, AJSValue crop, String property, Dictionary<String, float> mDictionaryMult)
    {
        AJSValue value = crop.GetProperty(property);
        // Only the first value for a crop is kept; later ones are ignored.
        if (!mDictionaryMult.ContainsKey(cropName))
            mDictionaryMult.Add(cropName, (float)value.AsNumber);
    }

    public override String ToString()
    {
        String cropsString = String.Empty;
        // Crops is null until SetCrops runs, so before then this prints an empty crop list.
        if (Crops != null)
        {
           foreach (CropDefinition definition in Crops.Values)
           {
               cropsString += definition.Name + " ";
           }
        }
        return "farm " + Name + " (crops: " + cropsString + ")";
    }

    public void SetCrops(IEnumerable<CropDefinition> crops)
    {
        Crops = new Dictionary<String, CropDefinition>();
        foreach (CropDefinition crop in crops)
        {
            // Definitions whose TypeId is not one of this farm's crop ids are ignored, and a
            // repeated TypeId makes Add throw.
            if (mCropNames.Contains(crop.TypeId))
            {
                Crops.Add(crop.TypeId, crop);
            } 
        }
        // Every crop id must have a matching definition among crops, or Crops[cropName] throws
        // KeyNotFoundException.
        foreach (String cropName in mCropNames)
        {
            if (!CropsCost.ContainsKey(cropName))
            {
               // Starts from the crop's buy cost, then scales each currency and truncates to int.
               // For example, multiplier 1.5 on a cost of 7 gives (int)10.5 = 10.
               GameCurrency cost =  new GameCurrency(Crops[cropName].BuyCost.Cost, false);
               foreach (String currencyName in Crops[cropName].BuyCost.Cost.Names)
               {
                   cost.Set(currencyName,
                            (int)
                            ((mDictionaryCostMultipliers.ContainsKey(cropName)
                                 ? mDictionaryCostMultipliers[cropName]
                                 : 1f)*cost.Get(currencyName)));
               }
               CropsCost.Add(cropName, cost);    
            }
            if (!CropsFood.ContainsKey(cropName))
            {
                // Food is scaled and truncated the same way; for example, 0.5 times food 5 gives
                // 2. Food.Value throws InvalidOperationException if the crop's food is null.
                CropsFood.Add(cropName, (int)((mDictionaryFoodMultipliers.ContainsKey(cropName) ? mDictionaryFoodMultipliers[cropName] : 1f) * Crops[cropName].Food.Value));  
            }
        }
    }
}
