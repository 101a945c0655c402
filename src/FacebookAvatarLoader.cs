/*
 * Downloads an avatar from mUrl through one static WWW loader shared by every instance, and
 * accepts the reply only when its content type is a listed image type. On acceptance the bytes go
 * into mAvatarTexture and success is dispatched; otherwise, or on an empty URL or request error,
 * failure is dispatched. Dispose cancels this instance's request and destroys the texture, and the
 * null texture left behind makes a late reply be ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Garsatia.Gui;
using Garsatia.SocialManagement;

class FacebookAvatarLoader : AvatarLoader, IWWWAcceptor
{
    const string CONTENT_TYPE = "content-type";

    private static readonly string[] TEXTURE_MIMETYPES = new string[] {
        "image/png",
        "image/jpeg",
        "image/pjpeg"
    };

    private static readonly WWWSharedLoader mLoader =
        new MobileClientWWWSharedLoader(2);

    public override void LoadAvatar()
    {
        if (string.IsNullOrEmpty(mUrl))
        {
            DispatchFail();
            return;
        }
        mLoader.Load(mUrl, this);
    }

    public override void Dispose()
    {
        if (mLoader != null)
        {
            mLoader.CancelLoad(mUrl, this);
        }

        if (mAvatarTexture != null)
        {
            GameObject.Destroy(mAvatarTexture);
        }
        mAvatarTexture = null;
    }

    public void ErrorHandler()
    {
        DispatchFail();
    }

    public void LoadCompleteHandler(WWW www)
    {
        if (mAvatarTexture == null)
        {
            // loader already disposed
            return;
        }

        // all response header keys are converted to lower case
        var headers = new Dictionary<string, string>();
        foreach (var item in www.responseHeaders)
        {
            string key = item.Key.ToLower();
            headers.Add(key, item.Value);
        }

        // The header value must equal a listed type exactly, so one carrying parameters or other
        // letter case fails.
        if(!headers.ContainsKey(CONTENT_TYPE)
            || Array.Exists(TEXTURE_MIMETYPES, (s) => s == headers[CONTENT_TYPE]) == false)
        {
            DispatchFail();
        }
        else
        {
            // some avatars couldn't be rendered since they had invalid picture format
            // now we're checking for image mime type
            mAvatarTexture.LoadImage(www.bytes);
            DispatchSuccess();
        }
    }
}
