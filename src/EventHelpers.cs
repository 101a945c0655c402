/*
 * Extension methods over List<T> that walk the list by index, reading the count once, and apply a
 * caller-supplied delegate to each element in order.
 */
using System;
using System.Collections.Generic;


public static class EventHelpers
{
	public static string AggregateList<T>(this List<T> list, Func<T, string> stringFunc)
	{
		var result = string.Empty;
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			// Concatenates the strings element by element; an empty list yields string.Empty.
			result += stringFunc(list[i]);
		}
		return result;
	}

	public static void ForEach<T>(this List<T> list, Action<T> forEachFunc)
	{
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			forEachFunc(list[i]);
		}
	}

	public static bool Search<T>(this List<T> list, Func<T, bool> searchFunc)
	{
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			if (searchFunc(list[i]))
			{
				return true;
			}
		}
		return false;
	}

	public static List<T> Clone<T>(this List<T> list)
	{
		var result = new List<T>();
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			// Shallow copy: the new list holds the same element references.
			result.Add(list[i]);
		}
		return result;
	}
}
