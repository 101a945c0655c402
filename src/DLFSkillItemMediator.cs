/*
 * A skill button in the battle HUD. It shows the skill name and loads its icon texture
 * asynchronously, with a spinning placeholder until the texture arrives, and it carries cooldown
 * widgets that the HUD fills in. On destroy it unbinds its hint and releases the texture it
 * requested.
 */
using UnityEngine;

public class DLFSkillItemMediator : MonoBehaviour
{
    public UILabel SkillName;
    public UISprite SkillIconLoader;
    public UISprite SkillIcon;
    public UITexture SkillTexture;
    public UISprite SkillIconLocked;

    public GameObject CooldownRootGO;
    public UILabel CooldownTurnCountLable;
    public UILabel CooldownTurnCountNameLable;

    public int SkillID;
    public string DragonIdContainSkill;

    private string _textureResourceKey;

    /// <summary>
    /// Read from the skill definitions on each access; ApplySkillAutomatically compares it across
    /// slots.
    /// </summary>
    public int SkillPower
    {
        get { return Locator.Def.DLFSkillsDefinition.Skills[SkillID.ToString()].Power; }
    }

    /// <summary>
    /// Keeps the key so OnDestroy can release it, and shows only the spinner until the load
    /// callback swaps in the result.
    /// </summary>
    public void UpdateSkillTexture(string _texName)
    {
        _textureResourceKey = _texName;
        NGUITools.SetActive(SkillIconLoader.gameObject, true);
        NGUITools.SetActive(SkillIcon.gameObject, false);
        NGUITools.SetActive(SkillTexture.gameObject, false);
        ResourceStorage.Instance.Get<Texture2D>(_texName, this, OnLoadedSkillTexture);
    }


    protected virtual void OnLoadedSkillTexture(Texture2D _tex)
    {
        if (SkillTexture == null)
        {
            return;
        }

        // A missing texture falls back to the SkillIcon sprite.
        if (_tex != null)
        {
            SkillTexture.mainTexture = _tex;
            NGUITools.SetActive(SkillTexture.gameObject, true);
            NGUITools.SetActive(SkillIcon.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(SkillTexture.gameObject, false);
            NGUITools.SetActive(SkillIcon.gameObject, true);
        }

        NGUITools.SetActive(SkillIconLoader.gameObject, false);
    }

    private Vector3 mRotation;
    void Update()
    {
        if (NGUITools.GetActive(SkillIconLoader.gameObject))
        {
            mRotation = SkillIconLoader.transform.localRotation.eulerAngles;
            // Turns the spinner in 30-degree steps ten times a second; for example, Time.time 0.31
            // rounds to 3, which gives -90 degrees.
            mRotation.z = -30 * Mathf.RoundToInt(Time.time*10f);
            SkillIconLoader.transform.localRotation = Quaternion.Euler(mRotation);            
        }
    }


    public void SetHint(string _hintText)
    {
        HintManager.Instance.UnbindHint(this);
        HintManager.Instance.BindHint(this, _hintText, TextHintData.Align.Auto, Color.white);
    }

    protected virtual void OnDestroy()
    {
        HintManager.Instance.UnbindHint(this);

        if (SkillTexture != null && SkillTexture.mainTexture != null)
        {
            SkillTexture.mainTexture = null;
        }

        if (_textureResourceKey != null)
        {
            ResourceStorage.Instance.ReleaseResourceByKey(_textureResourceKey);
        }
    }
}
