/*
 * Binds hint data to UI components and raises events when hints are created or removed; Init is
 * declared separately.
 */
using System;
using UnityEngine;

public interface IHintManager : IServiceBase
{
	event Action<HintData, Component> OnHintCreated;

	event Action<HintData> OnHintRemoved;

	void BindHint(Component _element, HintData _data);

	void UnbindHint(Component _element);

	void Init();
}
