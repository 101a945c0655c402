/*
 * Carousel item view for one TokenItemData: SetItem fills the labels, the icon and the got or
 * not-got sprite, and OnClick, for map-item tokens, closes all dialogs and opens the market dialog
 * on Decor with the token's target id.
 */
using UnityEngine;

public class TokenInfoElementMediator : MonoBehaviour, ICarouselItem<CarouselItemDataWithContext<TokenItemData>>
{
    #region Constants
    public const string GOT_IT_SPRITE_NAME = "dynamic_tokens";
    public const string NOT_GOT_IT_SPRITE_NAME = "inactive_tokens";
    #endregion
    #region Fields
    [SerializeField]
    protected UILabel mItemResultLabel;
    [SerializeField]
    private UILabel mItemTargetLabel;
    [SerializeField]
    private UISprite mTokenSprite;
    [SerializeField]
    private TextureLoaderMediator mIconLoader;
    protected TokenItemData mItemData;

    #endregion

    #region Methods
    public virtual void SetItem(CarouselItemDataWithContext<TokenItemData> _item, bool _isOptimizationCall = false)
    {
        // OnClick reads the stored data later, so SetItem must run before any click.
        mItemData = _item.Data;
        // Depending on state, only the target label or only the icon is set, and MapItemToken sets
        // neither; the result label and sprite below are set for every state.
        switch (mItemData.TokenState)
        {
            case TokenInfoElementState.SimpleToken:
                mItemTargetLabel.text = mItemData.TokenTargetText;
                break;
            case TokenInfoElementState.ImageSource:
                mIconLoader.LoadTexture(mItemData.TokenIcon);
                break;
            case TokenInfoElementState.MapItemToken:
                break;
            default:
                break;
        }
        mItemResultLabel.text = mItemData.TokenResultText;

        mTokenSprite.spriteName = mItemData.IsGotIt ? GOT_IT_SPRITE_NAME : NOT_GOT_IT_SPRITE_NAME;
    }

    public bool IsVisible(Bounds _inBounds, Transform _relativeTo)
    {
        // Every item counts as visible whatever the bounds.
        return true;
    }

    public void OnClick()
    {
        if (mItemData.TokenState == TokenInfoElementState.MapItemToken)
        {
            GuiManager.I.Dialog.CloseAll(true);
            GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(MarketCategories.Decor, MarketCategoriesFilters.Other, mItemData.TargetId, true, true, null);
        }
    }

    public void Clear()
    {

    }

    #endregion
    #region Events handlers
    #endregion
    #region Subscribe/Unsubscribe
    #endregion
}
