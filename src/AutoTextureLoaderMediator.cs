using UnityEngine;


/// <summary>
/// Auto load texture onto given texture object
/// </summary>
public class AutoTextureLoaderMediator : TextureLoaderMediator {

    [SerializeField]
    private string textureId;

    [SerializeField]
    private bool useTextureSize;

    /// <summary>
    /// Loads once, on Start, using the id and size flag set in the inspector.
    /// </summary>
    protected override void Start() {
        base.Start();
        LoadTexture(textureId, useTextureSize);
    }

}
