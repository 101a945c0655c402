namespace Assets.Scripts.GameData.Definitions
{
    /// <summary>
    /// Represents time limited object, i.e "special" offer etc.
    /// </summary>
    public interface ITimeRanged
    {
        /// <summary>
        /// Start Time represented as a seconds from 01/01/1970
        /// </summary>
        double StartDate { get; }

        /// <summary>
        /// Expire Time represented as a seconds from 01/01/1970
        /// </summary>
        double ExpiresDate { get;}

        /// <summary>
        /// Is object available/enabled/started in current time
        /// </summary>
        /// <param name="time">in seconds from 01/01/1970</param>
        /// <returns></returns>
        bool IsActive(double time);
    }
}
