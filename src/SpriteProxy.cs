/*
 * Image proxy over a UISprite, whose ImageId is the sprite name checked against the sprite's
 * atlas.
 */
using System.Linq;

public class SpriteProxy : IImageProxy
{
    private UISprite mSprite;

    public SpriteProxy(UISprite _sprite)
    {
        mSprite = _sprite;
    }

    public string ImageId
    {
        get { return mSprite.spriteName; }
        set
        {
            // Without an atlas the name is kept unchecked. With one, an empty or unknown name is
            // replaced by null, and an unknown name also logs a warning.
            mSprite.spriteName = value;
            if (mSprite.atlas != null)
            {
                if (string.IsNullOrEmpty(value))
                {
                    mSprite.spriteName = null;
                }
                else
                {
                    if (!mSprite.atlas.GetListOfSprites().Contains(value))
                    {
                        DebugLogs.D.LogWarning("Common", string.Format("Atlas '{0}' does not contain sprite '{1}'", mSprite.atlas.name, value));
                        mSprite.spriteName = null;
                    }
                }
            }
        }
    }
}
