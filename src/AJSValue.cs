/*
 * Defines the abstract wrapper for a script-engine value. Subclasses supply the type tests,
 * conversions, indexing, property access and method calls, and the helpers here format the value
 * for display and convert it to CLR types. As<T> and As(Type) both go through TryAs, which picks a
 * conversion from the value's kind and the requested type and returns false for combinations it
 * does not support. As turns that false into an InvalidCastException.
 */
using System;
using System.Collections.Generic;

public abstract class AJSValue
{
	public abstract bool IsNull { get; }
	public abstract bool IsBool { get; }
	public abstract bool IsNumber { get; }
	public abstract bool IsString { get; }
	public abstract bool IsObject { get; }

	public abstract bool AsBool { get; }

	public abstract double AsNumber { get; }
	public abstract int AsInt { get; }

	public abstract string AsString { get; }

	public abstract int Size { get; }

	public abstract AJSValue this[int i] { get; }

	public abstract AJSValue Invoke(string method, params AJSValue[] values);

    public abstract AJSValue GetProperty(string name);
    public abstract bool HasProperty(string name);
	public abstract AJSValue this[string name]
	{
		get; 
	}

	public abstract void SetProperty(string name, AJSValue v);

    #region Services

    public override string ToString()
	{
        // Strings come back unchanged, and every other kind is rendered from its JSON form.
        if (IsString)
            return AsString;

        var maxSymbols = 1250;

        var s = AsJson();

        if (string.IsNullOrEmpty(s))
		    return string.Empty;

        var addition = string.Empty;

        // For example, 1300 characters of JSON keep the first 1250. Double quotes then become
        // single quotes, and "..." is appended.
        if (s.Length > maxSymbols)
		{
		    s = s.Substring(0, maxSymbols);
		    addition = "...";
		}

		return  s.Replace('"', '\'') + addition;
    }

	public string AsJson()
	{
	    return Scripts.Common.Helpers.JsHelper.JSON.ToString(this);
	}

	public T As<T>()
	{
		return (T)As(typeof(T));
	}

	public object As(Type type)
	{
		object result;
		if (TryAs(type, out result))
			return result;
		throw new InvalidCastException(string.Format("AJSValue:{0} cant be casted to{1}", this, type.Name));
	}

	private static List<Type> _types = new List<Type>
	{
		typeof(string), typeof(bool), typeof(int),
		typeof(long), typeof(double), typeof(float),
		typeof(AJSValue)
	};

	/// <summary>
	/// This checks only the fixed list of target types, not any actual value, so TryAs can still
	/// fail for a listed type.
	/// </summary>
	public static bool CanBeCastedTo(Type type)
	{
		return _types.Contains(type);
	}

	public virtual bool TryAs(Type type, out object result)
	{
		if (type == typeof(AJSValue))
		{
			result = this;
			return true;
		}
		if (IsString)
		{
			if (type == typeof(string))
			{
				result = AsString;
				return true;
			}
			if (type == typeof(int))
			{
				// int.Parse throws on text that is not an integer, so this branch can raise an
				// exception instead of returning false.
				result = (int.Parse(AsString));
				return true;
			}
		}
		else
		{
			if (type == typeof(bool) && IsBool)
			{
				result = AsBool;
				return true;
			}
			if (IsNumber)
			{
				if (type == typeof(float))
				{
					result = (float)AsNumber;
					return true;
				}
				if (type == typeof(double))
				{
					result = AsNumber;
					return true;
				}
				if (type == typeof(int))
				{
				    // The cast drops the fraction, so for example 3.7 becomes 3 and -3.7 becomes
				    // -3.
				    result = (int) AsNumber;
				    return true;
				}
				if (type == typeof(long))
				{
					result = (long)AsNumber;
					return true;
				}
			}

		}
		result = null;
	    return false;
	}

    #endregion

    public abstract List<string> GetPropertyNames();

	public abstract List<AJSValue> ToList();

}
