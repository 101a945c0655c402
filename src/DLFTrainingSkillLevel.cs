/*
 * Shows a skill level number over one chosen background sprite and reports the row height used for
 * layout.
 */
using UnityEngine;

using System.Collections.Generic;

public class DLFTrainingSkillLevel : MonoBehaviour
{
    [SerializeField]
    private UILabel mSkillLevel;
    [SerializeField] 
    private List<UISprite> mBackgrounds;

    private int mOffset = 24;
    
    public void SetBackground(int _bg_index)
    {
        // An index outside the list hides every sprite.
        for (int i = 0; i < mBackgrounds.Count; i++) 
        {
            NGUITools.SetActive(mBackgrounds[i].gameObject, i == _bg_index);
        }
    }

    public void SetLevel(int _level)
    {
        mSkillLevel.text = _level.ToString();
    }

    public int GetHeight()
    {
        // The height always comes from the first sprite, whichever one is active: a 100-unit
        // sprite gives 100 - 24 = 76.
        return (int)mBackgrounds[0].gameObject.GetComponent<UISprite>().localSize.y - mOffset;
    }
}
