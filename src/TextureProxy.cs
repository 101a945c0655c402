/*
 * Image proxy over a UITexture that loads the texture for an id through ResourceStorage.
 */
using UnityEngine;

public class TextureProxy : IImageProxy
{
    private UITexture mTexture;
    private string mImageId;

    public TextureProxy(UITexture _texture)
    {
        mTexture = _texture;
    }

    public string ImageId
    {
        // Returns the last id set, whether or not its texture has loaded.
        get { return mImageId; }
        set
        {
            mImageId = value;
            // Outside play mode only the id is stored and no texture is requested.
            if (Application.isPlaying)
            {
                ResourceStorage.Instance.Get<Texture>(value, mTexture, (_texture) =>
                                                                       {
                                                                           // The UITexture may have been destroyed before the
                                                                           // load finished, in which case the result is
                                                                           // dropped.
                                                                           if (mTexture == null)
                                                                           {
                                                                               return;
                                                                           }

                                                                           mTexture.mainTexture = _texture;
                                                                       });
            }
        }
    }
}
