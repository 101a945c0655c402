/*
 * Model of a placed map object, with position, rotation, grid bounds and upgrade dates, and events
 * for rotation, coordinate and upgrade changes. It also covers click parameters, context events
 * from AJSValue data, speed-up cost, transfer between archipelagos and quest hint state.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IMapObjectModel : ITickable, IObjectModel, ISpeedUpCompatible
{
	event Action<MapObjectModelEvent> OnRotationChanged;

	event Action<MapObjectModelEvent> OnCoordsChanged;

	event Action<MapObjectModelEvent> OnUpgradeStarted;

	event Action<MapObjectModelEvent> OnUpgradeComplete;

	Dictionary<string, object> GetClickParams(IGameObjectsPool model);

	bool HasOnClickAction { get; }

	/// <summary>
	/// Takes a property name already split into parts, together with its AJSValue value.
	/// </summary>
	void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue);

	Vector3 Position { get; }

	int Rotation { get; set; }

	long UpgradeStartDate { get; }

	long UpgradeExpiresDate { get; }

	MapRect GridBounds { get; }

	bool NeedQuestHint { get; set; }

	QuestHintCases QuestHintCases { get; set; }

	GameCurrency CalculateSpeedUpCost();

	bool IsInUpgradableState();

	bool IsUpgrading();

	MapObjectDefinition Definition { get; }

	bool IsBlocked { get; }

	bool CanTransferTo(string archipelagoId);

	MapRect GetFoundFreeSpace(string archipelagoId);

	int? ItemToSelectId { get; }

	Dictionary<string, object> QuestServiceParams { get; }

	IQuestHintPool QuestHintPool { get; }
}
