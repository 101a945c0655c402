/*
 * Marker attribute with no data, usable only on properties.
 */
using System;

[AttributeUsageAttribute(AttributeTargets.Property)]
public class ExposePropertyAttribute : Attribute
{
    public ExposePropertyAttribute()
    {
    }

}
