using UnityEngine;
using UnityEngine.UI;

public class UGUISpriteSetter : MonoBehaviour {
	[SerializeField]private string spritename;
	/// <summary>
	/// Write-only: setting it looks the sprite up in the atlas and assigns it to target straight
	/// away.
	/// </summary>
	public string Spritename {
		set
		{
			target.sprite2D = atlas.GetSpriteByName (value);
		}
	}

	public UGUIAtlas atlas;
	public UI2DSprite target;

	void Awake() {
		Spritename = spritename;
	}
}
