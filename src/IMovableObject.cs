/*
 * Object model that can be moved between archipelagos, with an optional item id to select.
 */
using Assets.Scripts.GameData.Definitions;
public interface IMovableObject : ITickable, IObjectModel, ISpeedUpCompatible
{
	int? ItemToSelectId { get; }

	bool CanTransferTo(string archipelagoId);
}
