/*
 * Makes every widget under this object pulse between its original color and a 70% darkened copy,
 * one pulse every Duration seconds. Each widget's original color is remembered the first time it
 * is seen and restored on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetBlinker : MonoBehaviour
{
    public float Duration = 1.0f;
    public readonly Color FadeColor = new Color(0.7f,0.7f,0.7f);

    private Dictionary<UIWidget, Color> _originColors = new Dictionary<UIWidget, Color>();

    void Update()
    {
        var widgets = gameObject.GetComponentsInChildren<UIWidget>();

        foreach (var item in widgets)
        {
            Color originColor;
            if (!_originColors.TryGetValue(item, out originColor))
            {
                _originColors.Add(item, item.color);
                originColor = item.color;
            }

            // The value |sin(πt/Duration)| is 0 at t = 0, giving the darkest color, and 1 at
            // Duration/2, giving the original.
            item.color = LerpColor(originColor, item.color, Mathf.Abs(Mathf.Sin(Time.time*Mathf.PI / Duration)));
        }
    }

    private Color LerpColor(Color originalColor, Color currentColor, float t)
    {
        var darkenOriginColor = new Color(FadeColor.r * originalColor.r, FadeColor.g * originalColor.g, FadeColor.b * originalColor.b);
        var product = Color.Lerp(darkenOriginColor, originalColor, t);
        // Alpha comes from the current color, so fades done elsewhere are kept.
        product.a = currentColor.a;
        return product;
    }

    void OnDestroy()
    {
        foreach (var widget in _originColors)
        {
            widget.Key.color = LerpColor(widget.Value, widget.Key.color, 1);
        }
        _originColors = null;
    }
}
