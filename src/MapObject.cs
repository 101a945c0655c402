/// <summary>
/// Names for the common state ids of map objects, as the quest hints look for them.
/// </summary>
public class MapObject
{
    public static class State
    {
        /// <summary>
        /// Not started yet: waits for its requirements (cost, dragon) to be met.
        /// </summary>
        public const int HasRequirements = 0;

        /// <summary>
        /// Being built or cleared; the timed state that can be sped up.
        /// </summary>
        public const int ReadyForBuilding = 1;

        /// <summary>
        /// Idle, waiting for use (e.g. a free breeding cave).
        /// </summary>
        public const int Wait = 2;

        /// <summary>
        /// Has something to collect.
        /// </summary>
        public const int Ready = 3;
    }
}
