/*
 * Carousel avatar item holding UserInfo; SetAvatar takes a texture and an optional forceUninit
 * flag.
 */
using UnityEngine;

public interface IAvatarCarouselItem
{
    UserInfo UserInfo { get; }

    void SetAvatar(Texture tex, bool forceUninit = false);

    void UpdateUserInfo();
}
