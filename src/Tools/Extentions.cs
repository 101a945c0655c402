/*
 * Generic helpers over enumerables and trees, plus a Unity helper that renders a GameObject's
 * ancestry as text. GetFullTreeRecursive is the core: a caller-supplied children function defines
 * the tree, and GetUiPath reuses it by returning the parent as the only child, which turns the
 * walk into a chain up to the root.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using System.Text;

namespace Tools
{
	public static class ExtendedGameObject
	{
		public static string GetUiPath(this GameObject gameObject)
		{
			// Example: Button under Panel under Canvas gives "Button<-Panel<-Canvas<-", trailing
			// separator included.
			var res = gameObject.GetFullTreeRecursive(o =>
			{
				if (o != null && o.transform != null && o.transform.parent != null && o.transform.parent.gameObject != null)
				{
					return new List<GameObject>{o.transform.parent.gameObject};
				}
				return Enumerable.Empty<GameObject>();
			}).Select<GameObject,string>(a=>a.name);
			StringBuilder sb = new StringBuilder();
			res.ForEach(a =>
			            {
							sb.Append(a);
							sb.Append("<-");
							});
			return sb.ToString();
		}
	}
	public static class ExtendedEnumerable
	{
		public static T MaxBy<T, TValue>(this IEnumerable<T> all, Func<T, TValue> selector) where TValue : IComparable<TValue>
		{
			
			// The source is enumerated up to three times; ties keep the earliest element because
			// the comparison is strict.
			if (!all.Any())
			{
				throw new InvalidOperationException("Enumerable is empty");
			}
			T maxObj = all.First();
			TValue maxValue = selector(maxObj);
			foreach (var o in all)
			{
				var tmp = selector(o);
				if (tmp.CompareTo(maxValue) > 0)
				{
					maxObj = o;
					maxValue = tmp;
				}
			}
			return maxObj;
		}
		
		public static void ForEach<T>(this IEnumerable<T> all, Action<T> action)
		{
			// Copies to a list first, so the action may change the source collection without
			// breaking the loop.
			foreach (var o in all.ToList())
			{
				action(o);
			}
		}

		/// <summary>
		/// -1 if not found
		/// </summary>
		public static int FirstIndexOf<T>(this T[] all, T obj)
		{
			int index = -1;
			foreach (var o in all)
			{
				index++;
				if (o.Equals(obj))
				{
					return index;
				}
			}
			return -1;
		}

		public static void ReccurentTreeAction<T>(this T treeRoot, Func<T, IEnumerable<T>> getChildren, Action<T> todo)
		{
			List<T> all = treeRoot.GetFullTreeRecursive(getChildren);
			// all is a List, so List.ForEach runs here rather than the extension.
			all.ForEach(todo);
		}

		public static List<T> GetFullTreeRecursive<T>(this T parent, Func<T, IEnumerable<T>> getChildren)
		{
			if (parent == null)
			{
				return new List<T>();
			}

			// Pre-order depth-first: each node precedes its children's subtrees; getChildren must
			// never lead back to an ancestor, or the recursion does not end.
			List<T> res = new List<T>{parent};
			var children = getChildren(parent);
			children.ForEach(a=>res.AddRange(a.GetFullTreeRecursive(getChildren)));
			return res;
		}
	}
}
