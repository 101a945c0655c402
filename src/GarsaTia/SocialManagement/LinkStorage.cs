using System.Collections.Generic;
using System.Linq;

namespace Garsatia.SocialManagement
{
    /// <summary>
    /// Maps the game's achievement and leaderboard ids to the ids the platform's game service
    /// knows, and back. Ids with no entry are the same on both sides; the config gives no table,
    /// so every id passes unchanged.
    /// </summary>
    public class LinkStorage
    {
        private readonly IConfig _config;
        private readonly Dictionary<string, string> _achievements = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _leaderBoards = new Dictionary<string, string>();

        public LinkStorage(IConfig config)
        {
            _config = config;
        }

        public string GetAchievementId(string achievement)
        {
            string id;
            return _achievements.TryGetValue(achievement, out id) ? id : achievement;
        }

        /// <summary>
        /// The game's achievement id for a platform id.
        /// </summary>
        public string GetAchievementById(string platformId)
        {
            KeyValuePair<string, string> pair = _achievements.FirstOrDefault(p => p.Value == platformId);
            return pair.Key ?? platformId;
        }

        public string GetLeaderBoardId(string leaderBoard)
        {
            string id;
            return _leaderBoards.TryGetValue(leaderBoard, out id) ? id : leaderBoard;
        }
    }
}
