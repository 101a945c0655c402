// Stand-in for Prime31's GPGPlayerInfo (plugin not available): the signed-in Play Games player.
namespace Prime31
{
    public class GPGPlayerInfo
    {
        public string name { get; internal set; }
        public string playerId { get; internal set; }
        public string avatarUri { get; internal set; }
    }
}
