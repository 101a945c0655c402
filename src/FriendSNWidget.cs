/*
 * Unity widget that shows one friend's avatar, name, level, social-network icon and free-gift
 * state. SetUserInfo drives it. A soft update refreshes only the gift icon. The avatar area has
 * three states: loading after UninitAvatar, default after SetAvatar(null), and the user texture
 * after SetAvatar with a texture. Serialized references are null-checked, so a prefab can leave
 * any of them out.
 */
using System;
using UnityEngine;

public class FriendSNWidget : MonoBehaviour, IDisposable
{
    private const string NotYetSentGiftSpriteName = "icon_gift_not_sent";
    private const string SentGiftSpriteName = "icon_gift_sent";
    [SerializeField]
    private GameObject DefautlAvatar;
    [SerializeField]
    public UITexture UserAvatar;
    [SerializeField]
    private GameObject Loading;
    [SerializeField]
    private UILabel UserName;
    [SerializeField]
    private UILabel LevelLabel;
    [SerializeField]
    private UISprite GiftIcon;
    [SerializeField]
    private UISprite SNIcon;
    [SerializeField]
    public UISprite Frame;

    public void SetUserInfo(FriendVO _friendVo, bool softUpdate = false)
    {
        if (_friendVo == null)
        {
            return;
        }

        UserInfo _info = _friendVo.UserInfo;

        // The gift icon is set before the softUpdate return, so soft updates still refresh it.
        SetGiftIcon(_friendVo);

        if (softUpdate)
        {
            return;
        }

        // With no photo URL the default avatar shows at once. Otherwise the loading indicator
        // shows until a caller passes a texture to SetAvatar.
        if (_info.PhotoUrl == null || _info.PhotoUrl.Equals(string.Empty))
        {
            SetAvatar(null);
        }
        else
        {
            UninitAvatar();
        }

        if (this.Has<UILabel>(UserName))
        {
            UserName.text = _info.UserName;
        }

        if (this.Has<UILabel>(LevelLabel))
        {
            LevelLabel.text = _info.Level.ToString();
            // A level of -1 hides the label's parent object, so placeholder entries show no level.
            Disabler.SetActive(LevelLabel.transform.parent.gameObject, !(_info.Level == -1));

        }

        if (this.Has<UISprite>(SNIcon))
        {
            // The atlas arrives asynchronously, so the callback checks SNIcon again before using
            // it. Alpha is 0 when the network gives no sprite name.
            ResourceStorage.Instance.Get<GameObject>("Primary", this, (_atlasGo) =>
            {
                if (SNIcon == null)
                {
                    return;
                }

                var atlas = _atlasGo.GetComponent<UIAtlas>();

                SNIcon.atlas = atlas;
                SNIcon.spriteName = _info.SocialNetwork.SocialImage;
                SNIcon.alpha = SNIcon.spriteName == null ? 0 : 1;
            });
        }
    }

    private void SetGiftIcon(FriendVO _friendVo)
    {
        if (GiftIcon != null)
        {
            // Four cases. Free gifts allowed today and by time shows the not-sent icon. Allowed
            // today but not by time shows the sent icon. Not allowed today but allowed by time
            // hides the icon. Neither shows the sent icon.
            if (Locator.Def.GiftsDefinition.CanSendFreeGiftToDay() && _friendVo.FriendInfo.CanSendFreeGiftByTime())
            {
                GiftIcon.spriteName = NotYetSentGiftSpriteName;

                NGUITools.SetActive(GiftIcon.gameObject, true);
            }
            if (Locator.Def.GiftsDefinition.CanSendFreeGiftToDay() && !_friendVo.FriendInfo.CanSendFreeGiftByTime())
            {
                GiftIcon.spriteName = SentGiftSpriteName;

                NGUITools.SetActive(GiftIcon.gameObject, true);
            }
            if (!Locator.Def.GiftsDefinition.CanSendFreeGiftToDay() && _friendVo.FriendInfo.CanSendFreeGiftByTime())
            {
                NGUITools.SetActive(GiftIcon.gameObject, false);
            }
            if (!Locator.Def.GiftsDefinition.CanSendFreeGiftToDay() && !_friendVo.FriendInfo.CanSendFreeGiftByTime())
            {
                GiftIcon.spriteName = SentGiftSpriteName;

                NGUITools.SetActive(GiftIcon.gameObject, true);
            }
        }
    }

    public void UninitAvatar()
    {
        if (Loading != null)
        {
            Loading.SetActive(true);
        }

        if (DefautlAvatar != null)
        {
            DefautlAvatar.SetActive(false);
        }

        if (UserAvatar != null)
        {
            UserAvatar.gameObject.SetActive(false);
        }
    }

    private bool Has<T>(T r)
    {
        // A plain null check used for the optional labels and sprite.
        return r != null;
    }

    public void SetAvatar(Texture _texture)
    {
        var defaultAvatarNeeded = _texture == null;

        // Only objects whose active state differs are switched, so the default avatar and user
        // texture always match the texture passed in.
        if (DefautlAvatar != null && DefautlAvatar.activeSelf != defaultAvatarNeeded)
        {
            DefautlAvatar.SetActive(defaultAvatarNeeded);
        }

        if (UserAvatar != null && UserAvatar.gameObject != null)
        {
            // The user texture object is toggled only when its active state equals
            // defaultAvatarNeeded, which is the opposite of what it should show.
            if (UserAvatar.gameObject.activeSelf == defaultAvatarNeeded)
            {
                UserAvatar.gameObject.SetActive(!defaultAvatarNeeded);
            }

            // The texture is assigned only when it differs from the current one.
            if (!defaultAvatarNeeded && UserAvatar.mainTexture != _texture)
            {
                UserAvatar.mainTexture = _texture;
            }
        }

        // Every SetAvatar call ends the loading state, whether it shows the default or a real
        // texture.
        if (Loading != null && Loading.activeSelf)
        {
            Loading.SetActive(false);
        }
    }

    #region IDisposable implementation

    private void Cleanup()
    {
    }

    public void Dispose()
    {
        // Dispose calls Cleanup, whose body is empty.
        Cleanup();
    }

    #endregion
}
