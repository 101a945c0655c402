/// <summary>
/// How a loading queue treats new items.
/// </summary>
public enum QueueType
{
    Default,//when adding new item a previous item discarded, used for frequently changing dynamic objects
    Stackable,//each new item will be added to a queue, const objects
    WaitsForUpdate //items will be stayed in queue until PerformUpdate command
}
