/*
 * Immutable event holding an item id and a friend's UserId. Constructing one writes a debug line
 * under the "SharedLogic" tag.
 */
using Guilds.Models;

namespace Assets.Scripts.Events
{
    public class HelpFriendEvent : IEvent
    {
        private readonly int _itemId;
        private readonly UserId _friendId;


        public HelpFriendEvent(int itemId, UserId friendId)
        {
            _itemId = itemId;
            _friendId = friendId;
			DebugLogs.D.Log("SharedLogic","Пришла новая информация по солнышкам");
        }

        public int ItemId
        {
            get { return _itemId; }
        }

        public UserId FriendId
        {
            get { return _friendId; }
        }
    }
}
