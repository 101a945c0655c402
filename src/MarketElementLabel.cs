/*
 * Shows a localized market badge: the text is looked up by the label id with a label_ prefix, and
 * the background is tinted from a fixed colour table, with the default entry used for unknown ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketElementLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel mLabel;

    [SerializeField]
    private UISprite mBackground;

    /// <summary>
    /// Channel values are 0 to 255 divided by 255 to fit Unity's 0 to 1 colour range; keys must
    /// match the ids passed to SetLabel exactly, because the default dictionary comparer is
    /// case-sensitive.
    /// </summary>
    private static readonly Dictionary<string, Color> mColorDict = new Dictionary<string, Color>
                                                                       {
                                                                           {"new", new Color(146 / 255f, 206 / 255f, 40 / 255f)},
                                                                           { "limited", new Color(241 / 255f, 106 / 255f, 79 / 255f) },
                                                                           { "popular", new Color(255 / 255f, 162 / 255f, 41 / 255f) },
                                                                           { "bestdeal", new Color(226 / 255f, 115 / 255f, 224 / 255f) },
                                                                           { "sale", new Color(58 / 255f, 182 / 255f, 236 / 255f) },
                                                                           {"default", Color.green}
                                                                       };

    /// <summary>
    /// For example "sale" shows the label_sale string on its table colour, while an unlisted id
    /// such as "hot" shows label_hot on the default green.
    /// </summary>
    public void SetLabel(string labelId)
    {
        mLabel.text = Locale.Instance.GetString("label_" + labelId);

        if (mColorDict.ContainsKey(labelId))
        {
            mBackground.color = mColorDict[labelId];
        }
        else
        {
            mBackground.color = mColorDict["default"];
        }
    }
}
