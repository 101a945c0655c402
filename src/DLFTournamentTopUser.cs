/*
 * A serializable leaderboard entry. The parameterized constructor fills it for the current player
 * from their social link id, their name with surrogate symbols removed, and the model's battle
 * points.
 */
using Guilds.Models;
using System;

[Serializable]
public class DLFTournamentTopUser
{
  public int battle_points;
  public int level;
  public string name;
  public UserId social_id;

  public DLFTournamentTopUser()
  {
  }

  public DLFTournamentTopUser(DLFTournamentModel model, string playerName, IServiceContainer container)
  {
    this.social_id = new UserId(container.Use<ISocialUser>().SocialLinkId.Id);
    this.name = SocialFriendNameValidator.RemoveSurrogateSymbols(playerName);
    this.battle_points = model.BattlePoints;
    // Level comes from the global player, not from the tournament model.
    this.level = Locator.Player.Level;
  }
}
