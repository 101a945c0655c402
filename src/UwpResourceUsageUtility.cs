/// <summary>
/// Uses all behaviour of ResourceUsageUtilityEmpty, adding or overriding nothing.
/// </summary>
internal class UwpResourceUsageUtility : ResourceUsageUtilityEmpty
{

}
