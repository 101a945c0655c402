/*
 * Serializable plain data holder with uid, m and t fields.
 */
namespace GuildChat
{
    [System.Serializable]
    public class RoomVariable
    {
        public string uid;
        public string m;
        public double t;
    }
}
