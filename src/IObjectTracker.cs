/*
 * Raises OnObjectsOver with a sequence of Unity components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IObjectTracker : IServiceBase
{
	event Action<IEnumerable<Component>> OnObjectsOver;
}
