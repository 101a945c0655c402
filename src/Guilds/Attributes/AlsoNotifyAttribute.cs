/*
 * Tags a property with the names of other properties, kept as passed in PropertyNames; one per
 * property, inherited by overrides.
 */
using System;

namespace Guilds.Attributes {
  [AttributeUsage (AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
  public sealed class AlsoNotifyAttribute: Attribute {
    public readonly string[] PropertyNames;

    public AlsoNotifyAttribute(params string[] propertyNames) {
      PropertyNames = propertyNames;
    }
  }
}
