/*
 * Shows one dragon in a team list: its level, its armor marker and its icon, with a busy
 * background when the dragon has an activity. SetDragon first calls Reset, which unloads the
 * previous icon and clears the model and the level text, so a reused element keeps no old data.
 */
using UnityEngine;

public class DLFDragonLeagueTeamListElement : MonoBehaviour 
{
    public DragonObjectModel DragonModel { get; private set; }
	
	[SerializeField] TextureLoaderMediator mDragonTexture;
	[SerializeField] UILabel mDragonLevel;
	[SerializeField] UISprite mBackground;
	[SerializeField] UISprite mBusyBackground;
	[SerializeField] Transform _armorPresenceIndicator;
	
    public void SetDragon(DragonObjectModel dragon)
    {
        Reset();
        DragonModel = dragon;
        
        mDragonLevel.text = dragon.Level.ToString();
		Disabler.SetActive(_armorPresenceIndicator, dragon.HasArmor);
		DragonDefinition def = dragon.Definition;
		// Without a definition the icon stays unloaded and both backgrounds keep their previous
		// state.
		if (def != null)
		{
			mDragonTexture.LoadTexture(def.IconNameId, false);
			
			if(dragon.ActivityType != null)
			{
				NGUITools.SetActive(mBackground.gameObject, false);
				NGUITools.SetActive(mBusyBackground.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(mBackground.gameObject, true);
				NGUITools.SetActive(mBusyBackground.gameObject, false);
			}
		}
    }
 
    public void Reset()
    {
		mDragonTexture.Unload();
        
        DragonModel = null;
        mDragonLevel.text = string.Empty;
    }
}
