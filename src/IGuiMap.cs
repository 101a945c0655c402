/*
 * Maps view types or prefab names to mediator types, and view types to prefab names.
 */
using System;

public interface IGuiMap : IServiceBase
{
	Type GetMediatorType(Type type);

	Type GetMediatorType(string prefabName);

	string GetPrefabName(Type type);
}
