/*
 * Shows a rarity as a centered row of star sprites, each rarity mapping to a sprite name and a
 * star count. SetRarity hides every cached sprite, then shows, recolors and positions the first
 * count of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RarityRatingElement : MonoBehaviour {
	private static string Star(string _name) {
		return "icon_rare_star_" + _name;
	}
	
	private static string mSOrange = Star("orange");
	private static string mSBlue = Star("blue");
	private static string mSYellow = Star("yellow");
	private static string mSPurple = Star("purple");
	private static string mSRed = Star("red");
	
	private static Pair<string, int> MkPair(string s, int i) {
		return new Pair<string,int>(s, i);
	}
	
	private Rarity mRarity;
	
	/// <summary>
	/// Looking up a rarity that is absent from this map throws KeyNotFoundException.
	/// </summary>
	private Dictionary<Rarity, Pair<string, int>> mRarityStars = new Dictionary<Rarity, Pair<string, int>>() 
	{
		{ Rarity.Common,			MkPair(mSOrange, 1) },
		{ Rarity.Uncommon, 			MkPair(mSBlue, 1) },
		{ Rarity.Rare,				MkPair(mSYellow, 1) },
		{ Rarity.Magnificent,		MkPair(mSYellow, 2) },
		{ Rarity.Unique,			MkPair(mSYellow, 3) },
		{ Rarity.Epic,				MkPair(mSYellow, 4) },
		{ Rarity.Legendary,			MkPair(mSPurple, 5) },
		{ Rarity.Mythical,			MkPair(mSRed, 6) } 
	}; 

	[SerializeField]
	private float mDistance = 24f;
	
	[SerializeField]
	private List<UISprite> mStarsCache = new List<UISprite>();
	private List<UISprite> mActiveStars = new List<UISprite>();
	
	public int RarityStarsCount(Rarity _rarity)
	{
		return mRarityStars[_rarity].Data;
	}
	
	public string RarityStarSpriteName(Rarity _rarity)
	{
		return mRarityStars[_rarity].Key;
	}
	
	public void ClearAllStars() {
		foreach(var star in mStarsCache)
		{
			Disabler.SetActive(star, false);
		}
		
		mActiveStars.Clear();
	}
	
	public void SetRarity(Rarity _rarity)
	{
		mRarity = _rarity;
		
		var count = RarityStarsCount(_rarity);
		var image = RarityStarSpriteName(_rarity);
		// Centers the row on x = 0: three stars at distance 24 start at -24, giving -24, 0 and 24.
		var start = -((count - 1) * mDistance)/2;
		
		ClearAllStars();
		
		// When the cache holds fewer sprites than needed, no star is shown at all.
		if (mStarsCache.Count >= count)
		{
			for(int i = 0; i < count; i++)
			{
				var cell = mStarsCache[i];
				
				Disabler.SetActive(cell, true);
				
				mActiveStars.Add(cell);
				
				cell.spriteName = image;
				
				cell.transform.localPosition = new Vector3(start + i*mDistance, 0f, 0f);
			}
		}
	}
	
	public void SetRarity(string _rarity)
	{
		// Enum.Parse throws for a name that is not a Rarity member.
		SetRarity((Rarity) Enum.Parse(typeof(Rarity), _rarity));
	}
	
	public Rarity GetRarity()
	{
		return mRarity;
	}

    private void OnDestroy()
    {
        foreach (var star in mStarsCache)
        {
            // Destroy on a UISprite removes that component, not its GameObject.
            Destroy(star);
        }

        mStarsCache.Clear();
    }
	
}
