/*
 * Avatar loading fails immediately on every call; the remaining members have empty bodies.
 */
using UnityEngine;

class GoogleAvatarLoader : AvatarLoader
{
    public override void LoadAvatar()
    {
        DispatchFail();
    }

    public override void Dispose()
    {
    }

    public void ErrorHandler()
    {
    }

    public void LoadCompleteHandler(WWW www)
    {
    }
}
