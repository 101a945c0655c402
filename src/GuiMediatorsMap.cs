/*
 * Builds, once the service container is set, a static lookup from each base UI type to the
 * mediator type and prefab name declared by PlatformSpecificViewAttribute for the current
 * platform. Type lookups return null or throw when the type is missing, and prefab-name lookups
 * scan the whole map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

/// <summary>
/// map types of UI elements to their prefabs via attribs
/// </summary>
public sealed class GuiMediatorsMap : ServiceBase, IGuiMap
{
    private class UiTypeInfo
    {
        public UiTypeInfo(Type dialogType, string prefabname)
        {
            MediatorType = dialogType;
            PrefabName = prefabname;
        }

        public Type MediatorType { get; private set; }
        public string PrefabName { get; private set; }
    }

    /// <summary>
    /// Static, so entries are shared by every instance. Keyed by the attribute's
    /// BaseTypeAssociation.
    /// </summary>
    private static readonly Dictionary<Type, UiTypeInfo> DialogTypeMap = new Dictionary<Type, UiTypeInfo>();

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        // Filling needs the container, because the platform id is read through Use<IConfig>().
        FillViewMap();
    }

    private void FillViewMap()
    {
        var mediatorTypes = ReflectUtils.GetAllTypes().Where(t => UWP.UWPWrapper.IsDefined<PlatformSpecificViewAttribute>(t)).ToList();
        mediatorTypes.ForEach(t =>
        {
            var attribType = typeof(PlatformSpecificViewAttribute);
            RunPlatform platform = Use<IConfig>().PlatformId;
            foreach (Attribute attribute in t.GetCustomAttributes(attribType, true))
            {
                // GetCustomAttributes also returns subclasses of the attribute, so this keeps only
                // the exact attribute type.
                if (!attribute.GetType().Equals(attribType))
                {
                    continue;
                }
                var platformSpecificViewAttribute = (PlatformSpecificViewAttribute)attribute;
                // Platform is a bit mask: an attribute marked for two platforms matches when the
                // configured platform shares any bit with it.
                if ((platformSpecificViewAttribute.Platform & platform) == 0)
                {
                    continue;
                }
                // Dictionary.Add throws if two matching attributes name the same base type.
                DialogTypeMap.Add(platformSpecificViewAttribute.BaseTypeAssociation,
                                  new UiTypeInfo(t, platformSpecificViewAttribute.PrefabName));
            }
        });
    }

    public Type GetMediatorType(Type baseType)
    {
        return DialogTypeMap.ContainsKey(baseType) ? DialogTypeMap[baseType].MediatorType : null;
    }

    public Type GetMediatorType<T>()
    {
        return GetMediatorType(typeof(T));
    }

    public Type GetMediatorType(string prefabName)
    {
        // Linear scan. If several entries share a prefab name, dictionary enumeration order
        // decides which one is returned.
        foreach (KeyValuePair<Type, UiTypeInfo> uiTypeEntry in DialogTypeMap)
        {
            if (uiTypeEntry.Value.PrefabName == prefabName)
            {
                return uiTypeEntry.Value.MediatorType;
            }
        }

        return null;
    }

    public string GetPrefabName<T>()
    {
        return GetPrefabName(typeof(T));
    }

    public string GetPrefabName(Type dialogType)
    {
        // Unlike GetMediatorType, a missing type throws instead of returning null.
        if (!DialogTypeMap.ContainsKey(dialogType))
        {
            throw new ArgumentException(string.Format("Requested dialog type '{0}' not found in mapping", dialogType), "dialogType");
        }

        return DialogTypeMap[dialogType].PrefabName;
    }
}
