/// <summary>
/// Filter that maps a dragon model to a DragonAvailability result.
/// </summary>
public interface IDragonSelectionFilter
{
    DragonAvailability CheckDragon(DragonObjectModel dragon);
}
