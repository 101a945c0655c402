/*
 * Base for avatar loaders. Create picks the concrete loader type from the user's social network by
 * reflection and fills in the user and the URL. Subclasses implement LoadAvatar and Dispose, and
 * report back through DispatchSuccess or DispatchFail to whoever subscribed to onComplete or
 * onFail.
 */
using System;
using Guilds.Models;

public abstract class AvatarLoader : IDisposable
{
    public const int SIZE = 76;

    public event Action<AvatarLoader> onComplete;
    public event Action<AvatarLoader> onFail;

    protected string mUrl;
    /// <summary>
    /// Every loader starts with a 76 by 76 texture, and Avatar returns it until a failure.
    /// </summary>
    protected UnityEngine.Texture2D mAvatarTexture = new UnityEngine.Texture2D(SIZE, SIZE);
    protected UserInfo mUser;

    public UnityEngine.Texture Avatar
    {
        get { return mAvatarTexture; }
    }
    
    public UserId UserId
    {
        get { return mUser.UserId; }
    }

    public abstract void LoadAvatar();

    /// <summary>
    /// The texture is destroyed and nulled before onFail is raised, so after a failure Avatar
    /// returns null.
    /// </summary>
    protected void DispatchFail()
    {
        if (mAvatarTexture != null) { UnityEngine.Object.Destroy(mAvatarTexture); }
        mAvatarTexture = null;

        if (onFail != null) { onFail(this); }
    }

    protected void DispatchSuccess()
    {
        if (onComplete != null) { onComplete(this); }
    }

    public abstract void Dispose();

	public static AvatarLoader Create(UserInfo _userInfo)
	{
        if (_userInfo.SocialNetwork != null && _userInfo.SocialNetwork.AvatarLoaderType != null)
        {
            // The type must derive from AvatarLoader and have a public parameterless constructor,
            // or the creation or the cast throws.
            var loader = (AvatarLoader)Activator.CreateInstance(_userInfo.SocialNetwork.AvatarLoaderType);
            loader.mUser = _userInfo;
            loader.mUrl = _userInfo.PhotoUrl;
            return loader;
        }

        throw new Exception("Trying to create AvatarLoader for DEV or NONE ");
	}

    public static AvatarLoader CreateCustom(string url)
    {
        var loader = new FacebookAvatarLoader();
        loader.mUrl = url;
        return loader;
    }


}
