/*
 * Assigns a named sprite from a named atlas to a UISprite, then removes itself. Awake checks the
 * three inspector fields and throws if any of them is missing. The loader atlas comes
 * synchronously from Resources, and every other atlas comes through ResourceStorage with a
 * callback. InitSprite sets the atlas and sprite name, then destroys this component.
 */
using UnityEngine;

/// <summary>
/// Важно: может оставлять игру на checked клиенте в случае если не успевает загрузить атлас, так что надо аккуратнее с ним быть
/// </summary>
public class AtlasSetter : MonoBehaviour
{
    /// <summary>
    /// Set in OnDestroy so that a storage callback arriving after the object is gone returns
    /// without touching the sprite.
    /// </summary>
    private bool mDestroyed = false;
	
	public UISprite sprite;
	public string atlasName;
	public string spriteName;
	
	void Awake ()
	{
        if (sprite == null)
        {
            throw new System.Exception(string.Format("Sprite is not specified ({0})", name));
        }
        if (string.IsNullOrEmpty(atlasName))
	    {
            throw new System.Exception(string.Format("Atlas name is not specified ({0})", name));
	    }
	    if (string.IsNullOrEmpty(spriteName))
	    {
            throw new System.Exception(string.Format("Sprite name is not specified ({0})", name));
	    }
	    // This one atlas is loaded synchronously from a fixed Resources path instead of through
	    // ResourceStorage.
	    if (atlasName == "loader_atlas")
	    {
	        var atlasPrefab = Resources.Load("Content/Prefabs/GUI/Loading/atlas/loader_atlas") as GameObject;
            UIAtlas atlas = atlasPrefab.GetComponent<UIAtlas>();
            InitSprite(atlas);
	    }
	    else
	    {
	        ResourceStorage.Instance.Get<GameObject>(atlasName, this,
                (_o) =>
                {
                    if (mDestroyed)
                        return;
                    // A null result from storage is passed on as a null atlas, which InitSprite
                    // logs and then ignores.
                    UIAtlas atlas = _o != null ? _o.GetComponent<UIAtlas>() : null;
                    InitSprite(atlas);
                }, false, true
            );
        }
	}

    void OnDestroy()
    {
        mDestroyed = true;
    }

	public void InitSprite(UIAtlas _atlas)
	{
	    if (_atlas == null)
	    {
            DebugLogs.D.LogError("Common", string.Format("Atlas can't be null in setter ({0})", name));
            return;
	    }
		sprite.atlas = _atlas;
		sprite.spriteName = spriteName;
		// Destroys only this component, not the game object, and only after a successful
		// assignment. With a null atlas the component stays alive.
		Destroy(this);
	}
}
