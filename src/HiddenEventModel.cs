/*
 * Base for hidden events that reads type_id from the property hash; the generic subclass hides
 * Definition with a typed property set to the same object, so callers get the concrete definition
 * type.
 */
using UnityEngine;
using Tools;

public abstract class HiddenEventModel
{
	protected HiddenEventModel(AJSValue propertyValue, HiddenEventDefinition definition)
	{
		TypeId = propertyValue["type_id"].AsString;
		Definition = definition;
	}

	public HiddenEventDefinition Definition { get; private set; }
	public string TypeId { get; set; }
}

public abstract class HiddenEventModel<T> : HiddenEventModel where T : HiddenEventDefinition
{
	protected HiddenEventModel(AJSValue propertyValue, T definition) : base(propertyValue, definition)
	{
		Definition = definition;
	}

	public new T Definition { get; private set; }
}
