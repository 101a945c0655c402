/*
 * Reads the avatar at mUrl through a ResourceReader: ConvertTexture decodes the returned bytes
 * into mAvatarTexture, and ReaderCallback dispatches failure or success from the reader's error
 * flag. Dispose destroys the texture and disposes the reader.
 */
using UnityEngine;

using Garsatia.Gui;

class GCAvatarLoader : AvatarLoader
{   
    private ResourceReader _reader;

    public GCAvatarLoader()
    {
        _reader = new ResourceReader();
    }

    public override void LoadAvatar()
    {
        _reader.Read(mUrl, ReaderCallback, ConvertTexture);
    }

    public override void Dispose()
    {
        if (mAvatarTexture != null)
        {
            GameObject.Destroy(mAvatarTexture);
        }

        _reader.Dispose();
        _reader = null;

        mAvatarTexture = null;
    }

    private void ReaderCallback(IResourceReader _source, object _texture, bool _hasError)
    {
		if (_hasError)
		{
			DebugLogs.D.LogWarning("Common", "Error while loading GameCenter player avatar");
			DispatchFail();
		}
		else
		{
			DebugLogs.D.Log("Common", "gc avatar loaded successfully");
			DispatchSuccess();
        }
    }

    private Texture2D ConvertTexture(byte[] data)
    {
        // Empty data, or a texture already cleared by Dispose, leaves the texture untouched.
        if (data != null && data.Length > 0 && mAvatarTexture != null)
        {
            mAvatarTexture.LoadImage(data);
        }
        return mAvatarTexture;
    }
}
