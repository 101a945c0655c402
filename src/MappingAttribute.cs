/*
 * Tags public properties with a key name and turns an object into a key-to-value dictionary from
 * those tags. CollectValues reflects each type once, caching its tagged properties in a shared
 * static dictionary. It then reads each property's key through GetMapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UWP;

public class MappingAttribute : Attribute {      
    public MappingAttribute(String mapTo) {
        MapTo = mapTo;
    }
    
    public String MapTo { get; private set; }
    
    public static String GetMapping(System.Reflection.MemberInfo mem) {
        if(!mem.IsDefined(typeof(MappingAttribute), true)) {
            return null;
        }

        MappingAttribute attrib = (MappingAttribute)mem.GetCustomAttributes(typeof(MappingAttribute), true).First();
        return attrib.MapTo;
    }

    static readonly Dictionary<Type, List<System.Reflection.PropertyInfo>> CachedReflection = new Dictionary<Type, List<System.Reflection.PropertyInfo>>();

    public static Dictionary<String, object> CollectValues(object obj) {
        var type = obj.GetType();
        var results = new Dictionary<String, object>();

        if(!CachedReflection.ContainsKey(type)) {
            CachedReflection[type] = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.GetField)
                                         .Where(a => UWP.UWPWrapper.HasAttribute<MappingAttribute>(a))
                                         .ToList();
        }

        List<System.Reflection.PropertyInfo> props = CachedReflection[type];

        foreach(var prop in props) {
            String map = GetMapping(prop);

            object value = prop.GetValue(obj, null);
            // Null values are stored as empty strings, so every tagged property yields an entry.
            if(value == null) {
                value = String.Empty;
            }
            // Two properties with the same MapTo share a key, and the one read later overwrites
            // the earlier value.
            results[map] = value;
        }

        return results;
    }
}
