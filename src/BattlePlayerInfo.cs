/*
 * Holds a battle participant's id, avatar texture and name. A null name reads back as the
 * localized "player" string.
 */
using Guilds.Models;
using UnityEngine;

public class BattlePlayerInfo
{
    public UserId PlayerId { get; private set; }
    public Texture AvatarImage { get; private set; }
	private string _name;
	public string Name {
		get {
			return _name != null ? _name : Locale.Instance.GetString("player");
		}
	}
    
    public BattlePlayerInfo(UserId id, string name, Texture avatarImage)
    {
        PlayerId = id;
        AvatarImage = avatarImage;
		_name = name;
    }
}
