/*
 * Shows a price on a buy button and raises BuyPressed when the button is clicked. Init fills the
 * label, repositions the layout and hooks the click, and OnDestroy unhooks it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * Buy a dragon/element in the carousel view
 *
 */
public class BuyDragonElementMediator : MonoBehaviour {

    [SerializeField]
    private UIButton mButton;

    [SerializeField]
    private UILabel mPriceLabel;

    [SerializeField]
    private Layout mLayout;

    public event Action BuyPressed;
    private bool mUpdated = false;

    public void Init(long _price) {
        mPriceLabel.text = _price.ToString();
        mLayout.Reposition();
        // The Update message is sent with DontRequireReceiver, so a button with no such method
        // raises no error.
        this.mButton.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
        EventDelegate.Add(mButton.onClick, OnBuy);
    }

    public void LateUpdate() {
        // Runs only on the first LateUpdate, after that frame's Update calls, and repositions the
        // layout once more.
        if(!mUpdated) {
            mUpdated = true;
            mLayout.Reposition();
        }
    }

    public void OnDestroy() {
        EventDelegate.Remove(mButton.onClick, OnBuy);
    }

    public void OnBuy() {
        this.BuyPressed();
    }
}
