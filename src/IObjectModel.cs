/*
 * Base game object model, parsed from an AJSValue hash and identified by item id and type id. It
 * holds state and view state ids, state dates and the time to the next state. It also covers
 * speed-up checks, visibility and availability, and raises events on state or view state changes.
 */
using Assets.Scripts.GameData.Definitions;
using System;

public interface IObjectModel : ITickable, ISpeedUpCompatible
{
	event Action<ObjectModelEvent> OnViewStateIdChanged;

	event Action<ObjectModelStateChangedEvent> OnStateIdChanged;

	void Parse(AJSValue hash);

	int ItemId { get; }

	string TypeId { get; }

	Type DefType { get; }

	int StateId { get; }

	TimeSpan TimeToNextState { get; }

	/// <summary>
	/// Typed access limited to ObjectDefinition subtypes, alongside the untyped DefinitionBase.
	/// </summary>
	T GetDefinition<T>() where T : ObjectDefinition;

	ObjectDefinition DefinitionBase { get; }

	void Destroy();

	int BuyNextStateCost { get; }

	int ViewStateId { get; }

	long StateStartDate { get; }

	long StateExpiresDate { get; }

	string BlockedMessage { get; }

	bool IsVisible { get; }

	bool CanSpeedUpState();

	bool IsProcessing();

	void SetViewStateId(int i);

	bool IsAvailable();
}
