/*
 * An option for a drop-down list, holding an integer id, a locale key, a button color and an
 * optional type tag. Equality and hashing use the id alone.
 */
using System;

public class DropDownValue
{
    public readonly int Id;
    public readonly string Locale;
    public ColoredButton.ButtonColors ButtonColor;
    public readonly Type Type;

    public DropDownValue(int id, string locale = "", ColoredButton.ButtonColors buttonColor = ColoredButton.ButtonColors.GREEN, Type type = null)
    {
        Id = id;
        Locale = locale;
        ButtonColor = buttonColor;
        Type = type;
    }

    /// <summary>
    /// Two values with the same Id are equal even when their locale, color or type differ, and
    /// GetHashCode returns Id to match.
    /// </summary>
    public override bool Equals(object obj)
    {
        var result = obj as DropDownValue;
        return result != null && Id.Equals(result.Id);
    }

    public override int GetHashCode()
    {
        return Id;
    }
}
