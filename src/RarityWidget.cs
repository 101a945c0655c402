/*
 * Shows a rarity as the first count star sprites, all using one sprite name, then repositions the
 * grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class RarityWidget : MonoBehaviour
{
    [SerializeField] private UIGrid gridRarity;
    [SerializeField] private List<UISprite> spritesStars;

    public void SetRarity(string spriteName, int count)
    {
        for (var i = 0; i < spritesStars.Count; i++)
        {
            var spriteStar = spritesStars[i];

            // Count 3 with five stars shows indices 0 to 2; a count above the list size shows all.
            NGUITools.SetActive(spriteStar.gameObject, i < count);
            spriteStar.spriteName = spriteName;
        }
        gridRarity.Reposition();
    }
}
