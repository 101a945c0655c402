/*
 * Attribute that attaches one name string to a property, with at most one allowed per property.
 */
using System;

namespace Guilds.Parsing
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class SerializedNameAttribute : Attribute
    {
        public SerializedNameAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
