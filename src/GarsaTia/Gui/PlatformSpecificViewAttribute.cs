/*
 * Marks a type with the platform it applies to, a base type to associate it with and a prefab
 * name, all fixed at construction and read-only afterwards.
 */
using System;
using Garsatia.Core.Config;

namespace Garsatia.Gui
{
    /// <summary>
    /// AllowMultiple lets one type carry several entries, for example one per platform, and
    /// Inherited = false keeps subclasses from picking them up.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public class PlatformSpecificViewAttribute : Attribute
    {
        public PlatformSpecificViewAttribute(RunPlatform platform, Type baseTypeAssociation, string prefabName)
        {
            this.Platform = platform;
            this.BaseTypeAssociation = baseTypeAssociation;
            this.PrefabName = prefabName;
        }

        public RunPlatform Platform { get; private set; }

        public Type BaseTypeAssociation { get; private set; }

        public string PrefabName { get; private set; }
    }
}
