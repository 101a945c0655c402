/// <summary>
/// Puts a movable object into the archipelago with the given id.
/// </summary>
public interface IMovableViewModel
{
	void PutObject(IMovableObject objectToMove, string toArchipelagoId);
}
