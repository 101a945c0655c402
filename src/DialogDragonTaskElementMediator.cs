/*
 * Shows one dragon slot in a task dialog and switches between its select and unselect looks from
 * the slot data. Init must be called once with the slot: it fills the element carousel, subscribes
 * Redraw to the slot's Changed event and draws at once, and OnDestroy unsubscribes.
 * ListenSelectButton routes both buttons to one handler through the given EventMap and ignores
 * clicks while the slot is substituted.
 */
using System;
using Assets.Scripts.GameData.ViewModels;
using UnityEngine;



public class DialogDragonTaskElementMediator : MonoBehaviour
{
    [SerializeField]
    private LabeledButton mSelectButton;

    [SerializeField]
    private LabeledButton mSelectedButton;

    [SerializeField]
    private UILabel mDragonTypeLabel;

    [SerializeField]
    private UISprite mSelectedBackground;

    [SerializeField]
    private UISprite mUnselectedBackground;

    [SerializeField]
    private TextureLoaderMediator mIconSelected;

    [SerializeField]
    private UISprite mIconPreview;

    [SerializeField]
    private CarouselElementList mElements;

    public event Action<IDragonSlotData> ChooseDragon;
    private IDragonSlotData _dragonSlot;

    public void Init(IDragonSlotData slot)
    {
        _dragonSlot = slot;
        
        mElements.SetElements(_dragonSlot.DragonElements, ElementIconType.MarketIcon);
        _dragonSlot.Changed += Redraw;
        Redraw();
    }

    private void Redraw()
    {
        // A substituted slot uses the same selected look as a picked one.
        var selectedState = _dragonSlot.IsSelected || _dragonSlot.IsSubstituted;
        NGUITools.SetActive(mSelectedBackground.gameObject, selectedState);
        NGUITools.SetActive(mUnselectedBackground.gameObject, !selectedState);
        NGUITools.SetActive(mIconPreview.gameObject, !selectedState);
        NGUITools.SetActive(mIconSelected.gameObject, selectedState);

        mSelectButton.Label.text = Locale.Get("selected");
        mSelectedButton.Label.text = Locale.Get("unselected");
        
        NGUITools.SetActive(mSelectButton.gameObject, !selectedState);
        NGUITools.SetActive(mSelectedButton.gameObject, selectedState);

        mDragonTypeLabel.text = _dragonSlot.DragonName;

        // The icon texture is only loaded in the selected state.
        if (!selectedState)
            return;

        mIconSelected.LoadTexture(_dragonSlot.IconId);
        // For a substituted slot the unselect button is shown but disabled.
        mSelectedButton.Button.isEnabled = _dragonSlot.IsSelected;
    }

    public void ListenSelectButton(EventMap events, Action handler)
    {
        events.Map(mSelectButton.Button.onClick, () =>
        {
            if (_dragonSlot.IsSubstituted)
            {
                return;
            }

            handler();
        });

        events.Map(mSelectedButton.Button.onClick, () =>
        {
            if (_dragonSlot.IsSubstituted)
            {
                return;
            }

            handler();
        });
    }

    /// <summary>
    /// The null check covers objects destroyed before Init ran.
    /// </summary>
    private void OnDestroy()
    {
        if (_dragonSlot != null)
        {
            _dragonSlot.Changed -= Redraw;
        }
    }
}
