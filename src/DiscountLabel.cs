/*
 * Shows a header text and a discount text on two serialized labels, both set by Init.
 */
using UnityEngine;

public class DiscountLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel Header;
    [SerializeField]
    private UILabel Discount;

    public void Init(string _label1, string _label2)
    {
        Header.text = _label1;
        Discount.text = _label2;
    }
}
