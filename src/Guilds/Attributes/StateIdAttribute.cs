/*
 * Marks the property that identifies an entity, as on Id, GuildId or UserId; Serialize defaults to
 * false.
 */
using System;

namespace Guilds.Attributes {
  [AttributeUsage (AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
  public sealed class StateIdAttribute : Attribute {
    public bool Serialize
    { get; set; }
  }
}
