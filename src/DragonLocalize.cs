/*
 * Writes the localized string for a key into the UI component on the same object, on Awake and
 * whenever Key is set. An NGUI UIWidget takes precedence and must be a UILabel; otherwise a uGUI
 * Text is used, and failing that an InputField. Nothing happens until Locale is initialized.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

// Bind to UI with text property
public class DragonLocalize : MonoBehaviour
{
    [SerializeField]
    private string key;

    void Awake()
    {
        LocalizeIt();
    }

    public void LocalizeIt()
    {
        // Before Locale is ready the call does nothing and Awake does not retry, so a later Key
        // assignment or explicit call is needed.
        if (!Locale.IsInitialized)
            return;

        var uiWidget = GetComponent<UIWidget>();
        var localizedString = Locale.Instance.GetString(key);

        if (uiWidget != null)
        {
            var label = uiWidget as UILabel;
            // An empty key falls back to the label's current text, which then becomes the stored
            // key for later calls.
            if (string.IsNullOrEmpty(key) && label != null)
            {
                key = label.text;
                localizedString = Locale.Instance.GetString(key);
            }

            if (label == null)
            {
                throw new Exception("Undefined localize target");
            }

            var ui = NGUITools.FindInParents<UIInput>(label.gameObject);
            // When the label belongs to a parent UIInput, the localized text becomes that input's
            // placeholder instead of overwriting what was typed.
            if (ui != null && ui.label == label)
            {
                ui.defaultText = localizedString;
            }
            else
            {
                label.text = localizedString;
            }

            return;
        }

        var textControl = GetComponent<Text>();
        if (textControl != null)
        {
            textControl.text = localizedString;
            return;
        }

        var inputControl = GetComponent<InputField>();
        if (inputControl != null)
        {
            inputControl.text = localizedString;
        }
    }

    public string Key
    {
        get
        {
            return key;
        }
        set
        {
            key = value;
            LocalizeIt();
        }
    }
}
