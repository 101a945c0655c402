/*
 * Displays one reward in the drum: a loaded texture for most rewards, or a sprite for REAL_BALANCE
 * rewards, with the reward's hint bound to both icons.
 */
using Assets.Scripts.GameData.ViewModels;
using UnityEngine;

public class RandomRewardElementMediator : MonoBehaviour
{
    [SerializeField]
    private TextureLoaderMediator mIconItem;
    [SerializeField]
    private UISprite mIconResource;

    private RewardViewItem _data;

    public void Clear()
    {
    }

    public void SetItem(RewardViewItem data)
    {
        // Appends the reward id to the object's existing name.
        name += data.Id;

        _data = data;

        var isNotRealBalance = data.RecievedReward.RewardType != RewardType.REAL_BALANCE;

        NGUITools.SetActive(mIconItem.gameObject, isNotRealBalance);
        NGUITools.SetActive(mIconResource.gameObject, !isNotRealBalance);

        var hint = _data.RecievedReward.GetHint();

        BindHint(mIconItem.Texture, hint);

        BindHint(mIconResource, hint);

        if (isNotRealBalance)
        {
            mIconItem.LoadTexture(_data.RecievedReward.GetRandomRewardIconId());
        }
        else
        {
            mIconResource.spriteName = _data.RecievedReward.GetRandomRewardIconId();
        }
    }

    /// <summary>
    /// Ignores a null component. An existing collider is enabled before the hint is registered with
    /// HintManager.
    /// </summary>
    public void BindHint(Component component, string text)
    {
        if (component != null)
        {
            if (component.GetComponent<Collider>() != null)
            {
                component.GetComponent<Collider>().enabled = true;
            }

            HintManager.Instance.BindHint(component, text);
        }
    }
}
