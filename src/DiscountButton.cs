/*
 * Resize sets the background width to the sum of both label widths and WidthGap, for example 100 +
 * 40 + 10 = 150; StrokedText reads and writes the second label's text.
 */
using UnityEngine;

public class DiscountButton : ColoredButton
{
    [SerializeField]
    UISprite Stroke;

    [SerializeField]
    UILabel BeforeSaleLabel;

    [SerializeField]
    int WidthGap;

    public void Resize()
    {
        int targetWidth = mLabel.width;
        int beforeSaleLabelWidth = BeforeSaleLabel.width;
        mBackground.width = targetWidth + beforeSaleLabelWidth + WidthGap;
    }

    public string StrokedText
    {
        get { return BeforeSaleLabel.text; }
        set { BeforeSaleLabel.text = value; }
    }

}
