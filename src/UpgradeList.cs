/*
 * Wraps the UpgradeWidget children of this object. The widgets are gathered on first access, and
 * the Layout is cached at the same moment. SetData shows the first widgets with localized texts,
 * hides the rest, and repositions the layout. Strings beyond the widget count are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// wrapper for a group of upgrade widgets
/// used in upgrade and resource dialog
/// </summary>
public class UpgradeList : MonoBehaviour
{
    UpgradeWidget[] mWidgets;
    private UpgradeWidget[] Widgets
    {
        get
        {
            if (mWidgets == null)
            {
                mWidgets = GetComponentsInChildren<UpgradeWidget>();
                // mListLayout is assigned only here, so SetData must read Widgets before it calls
                // Reposition.
                mListLayout = GetComponent<Layout>();
            }

            return mWidgets;
        }
    }
    Layout mListLayout;

    public void SetData(IList<string> _upgrades)
    {
        for (int i = 0; i < Widgets.Length; i++)
        {
            UpgradeWidget widget = Widgets[i];
            // Widget i is shown only while an i-th string exists; for example, 2 strings and 4
            // widgets hide the last two.
            if(_upgrades.Count > i)
            {
                widget.Text = Locale.Instance.GetString(_upgrades[i]);
                NGUITools.SetActive(widget.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(widget.gameObject, false);
            }
        }
        mListLayout.Reposition();
    }
}
