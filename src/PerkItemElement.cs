/*
 * Shows a count label with either a star or a token sprite, only one of them active depending on
 * _isToken.
 */
using UnityEngine;

public class PerkItemElement : MonoBehaviour
{
    [SerializeField]
    private UILabel countLabel;

    [SerializeField]
    private UISprite starSprite;

    [SerializeField]
    private UISprite tokenSprite;

    public void Init(int _count, bool _isToken = false)
    {
        countLabel.text = _count.ToString();

        NGUITools.SetActive(starSprite.gameObject, !_isToken);
        NGUITools.SetActive(tokenSprite.gameObject, _isToken);
    }
}
