/*
 * Pairs an INotifiable target with a Type and compares them by value. Two subscriptions are equal
 * when their targets are equal and their types match.
 */
using System;

/// <summary>
/// Subscribtion reference to target and his data type.
/// </summary>
public class Subscribtion
{
    public Subscribtion(INotifiable target, Type type)
    {
        Target = target;
        Type = type;
    }

    public INotifiable Target { get; private set; }
    public Type Type { get; private set; }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(obj, this)) return true;
        // The runtime types must match exactly, so a subclass instance never equals a base
        // Subscribtion.
        if (obj.GetType() != GetType()) return false;
        if (!((Subscribtion)obj).Target.Equals(Target)) return false;
        if (((Subscribtion)obj).Type != Type) return false;
        return true;
    }
}
