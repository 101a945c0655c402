/*
 * Shows an image by id on its game object, always through a TextureProxy. Any UISprite found there
 * is replaced by a UITexture with the same depth, size and color.
 */
using System;
using UnityEngine;

public class UIImage : MonoBehaviour
{
    public event Action OnImageLoaded;

    [SerializeField]
    private string imageId;

    public string ImageId
    {
        get { return imageId; }
        set
        {
            // Setting ImageId before Awake creates the widget early.
            if (mProxy == null)
            {
                CreateWidget();
            }

            imageId = value;
            mProxy.ImageId = value;

            if (mProxy is SpriteProxy && OnImageLoaded != null)
            {
                OnImageLoaded();
            }
        }
    }

    [SerializeField]
    private string atlasId = "shop_icons";

    private IImageProxy mProxy;

    private void Awake()
    {
        CreateWidget();
        // Applies the serialized id once the widget exists.
        mProxy.ImageId = imageId;
    }

    private void CreateWidget()
    {
        UISprite sprite = gameObject.GetComponent<UISprite>();
        UITexture texture = gameObject.GetComponent<UITexture>();

        if (texture == null)
        {
            texture = gameObject.AddComponent<UITexture>();
        }

        if (sprite != null)
        {
            FillWidgetFromAnother(texture, sprite);
            // Removes the sprite at once, so the object keeps only the texture widget.
            DestroyImmediate(sprite);
        }
        mProxy = new TextureProxy(texture);
    }

    private void FillWidgetFromAnother(UIWidget target, UIWidget source)
    {
        target.depth = source.depth;
        target.width = source.width;
        target.height = source.height;
        target.color = source.color;
    }
}
