/*
 * Contravariant contract that applies a view model of type T to a view.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public interface IPair<in T> where T : class, IViewModel
{
	void Execute(ViewBase view, T vm);
}
