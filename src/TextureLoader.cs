using UnityEngine;

/// <summary>
/// This class is intented to simplify using textures in code.
/// You don't need to mind when texture is downloaded, you don't need to know how is it downloaded and you don't need to aggregate
/// downloading texture from different sources. Just call SetTexture and give texture id as parameter.
/// </summary>
public class TextureLoader : MonoBehaviour
{
    #region Inspector variables

    /// <summary>
    /// Texture, where downloaded texture will appear.
    /// </summary>
    [SerializeField]
    private UITexture uiTexture;

    /// <summary>
    /// Throbber view.
    /// It will be shown when texture loading, and hidden after texture successfully loaded.
    /// </summary>
    [SerializeField]
    private GameObject loaderWidget;

    [SerializeField]
    private GameObject imageWidget;
    #endregion

    /// <summary>
    /// Used to get access to texture for animation.
    /// </summary>
    public UITexture Image
    {
        get { return uiTexture; }
    }

    public void SetTexture(string id)
    {
        SetViewState(true);

        ResourceStorage.Instance.Get<Texture>(
            id,
            this, OnCompleteLoadTexture);
    }

    private void OnCompleteLoadTexture(Texture obj)
    {
        // Unity's overloaded == is true once the component is destroyed, so a load that finishes
        // after destruction is ignored.
        if (this == null)
        {
            return;
        }
        SetViewState(false);
        uiTexture.mainTexture = obj;
    }

    private void SetViewState(bool isLoadingState)
    {
        NGUITools.SetActive(imageWidget, !isLoadingState);
        NGUITools.SetActive(loaderWidget, isLoadingState);
    }
}
