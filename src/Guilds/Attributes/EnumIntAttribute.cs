/*
 * A data-free marker for enum types, allowed once per enum, not inherited.
 */
using System;

namespace Guilds.Attributes {
  [AttributeUsage (AttributeTargets.Enum, Inherited = false, AllowMultiple = false)]
  public sealed class EnumIntAttribute : Attribute {
  }
}
