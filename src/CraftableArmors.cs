/*
 * Tracks per-armor craftable flags sent under craftable_armors; these flags can only widen what
 * the armor definitions already allow.
 */
using System.Collections.Generic;
using Assets.Scripts.GameData.Definitions;

public class CraftableArmors : AContextEventHandler, IDataCenterModel, ICraftableArmors
{
    private readonly Dictionary<string, bool> _data = new Dictionary<string, bool>();


    public CraftableArmors(IServiceContainer container) : base(container)
    {
    }

    public bool IsArmorCraftable(ArmorDefinition def)
    {
        // True when the definition itself is craftable or when the flag stored for its TypeId is
        // true; a false or absent flag never overrides a craftable definition.
        return def.Craftable || (_data.ContainsKey(def.TypeId) && _data[def.TypeId]);
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // A one-part path replaces the whole map: for example, a hash with a set to true and b set
        // to false leaves exactly those two entries.
        if (splitPropertyName.Length == 1)
        {
            _data.Clear();
            foreach (var n in propertyValue.GetPropertyNames())
            {
                _data[n] = propertyValue[n].AsBool;
            }
        }
        else if (splitPropertyName.Length == 2)
        {
            // A two-part path updates one armor by the id in its second segment, and null deletes
            // it; longer paths are ignored.
            var itemId = splitPropertyName[1];
            if (propertyValue.IsNull)
            {
                _data.Remove(itemId);
            }
            else
            {
                _data[itemId] = propertyValue.AsBool;
            }
        }
    }

    public void Clear()
    {
        _data.Clear();
    }
}
