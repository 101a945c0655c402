/*
 * Fills one carousel entry of a helper info list from HelperItemData. SetItem first shows or hides
 * the divider sprite from BreakerVisibility, then picks a layout from ItemState. Simple shows the
 * plain main label with the whole text. SubFrame hides that label and parses the text into an icon
 * name, a value and a description for the composite container. Other states change nothing beyond
 * the divider. IsVisible reports true for any bounds, and Clear does nothing.
 */
using UnityEngine;

public class HelperInfoElementMediator : MonoBehaviour, ICarouselItem<CarouselItemDataWithContext<HelperItemData>> {

    [SerializeField]
    private GameObject mItemWithTextContainer;

    [SerializeField]
    private UILabel mItemWithTextLabel;

    [SerializeField]
    private GameObject mItemWithTextItemPivot;

    [SerializeField]
    private UILabel mItemValue;

    [SerializeField]
    private UISprite mBreakerSprite;

    [SerializeField]
    private UISprite mIconSprite;

    [SerializeField]
    private UILabel mItemMainLabel;

    private HelperItemData mItemData;
    private char ITEM_SPLITTER = '-';
    private char SUB_ITEM_SPLITTER = '#';

    public void SetItem(CarouselItemDataWithContext<HelperItemData> item, bool isOptimizationCall = false) {
        mItemData = item.Data;
        SetBreakerVisibility(mItemData.BreakerVisibility);
        switch (item.Data.ItemState) 
        {
            case HelperInfoItemState.Simple:
                mItemWithTextContainer.gameObject.SetActive(false);
                Disabler.SetActive(mItemMainLabel.gameObject, true);
                mItemMainLabel.text = mItemData.ItemText;
                break;
            
            case HelperInfoItemState.SubFrame:
                Disabler.SetActive(mItemMainLabel.gameObject, false);
                mItemWithTextContainer.gameObject.SetActive(true);
                // For "coin#5 - Buy more" the split at '-' gives "coin#5 " and " Buy more", so the
                // description is "Buy more". The text needs at least one '-', or index 1 is out of
                // range, and any parts after a second '-' are dropped.
                string[] splitedText = mItemData.ItemText.Split(ITEM_SPLITTER); //0 - with icons and values, 1 - description
                mItemWithTextLabel.text = splitedText[1].Trim();
                // "coin#5 " splits at '#' into "coin" and "5 ", giving sprite "coin" and value
                // "5". A missing '#' throws here.
                string[] iconAndMaterial = splitedText[0].Split(SUB_ITEM_SPLITTER);//0 - icon, 1 - icon value
                mItemValue.text = iconAndMaterial[1].Trim();
                mIconSprite.spriteName = iconAndMaterial[0].Trim();
                break;
        }
    }

    void SetBreakerVisibility(bool _visibility) {
        Disabler.SetActive(mBreakerSprite.gameObject, _visibility);
    }
    
    public bool IsVisible(Bounds inBounds, Transform relativeTo) {
        return true;
    }

    public void Clear() {
        
    }
}
