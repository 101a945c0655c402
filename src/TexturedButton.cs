/*
 * Labeled button that can also swap the texture of its image.
 */
using UnityEngine;

public class TexturedButton : LabeledButton
{
    [SerializeField] private UITexture mImage;

    public void SetImage(Texture2D _texture)
    {
        mImage.mainTexture = _texture;
    }

}
