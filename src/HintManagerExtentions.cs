/*
 * Convenience overloads that build hint data for a text, an element or a map object view, and pass
 * it to IHintManager.BindHint or UnbindHint.
 */
using UnityEngine;

public static class HintManagerExtentions {

    public static void BindHint(this IHintManager _hintManager, Component _element, string _text, TextHintData.Align _align = TextHintData.Align.Auto, Color? _textColor = null) {
        // With no colour given, TextColor is not set, so TextHintData keeps its default colour.
        _hintManager.BindHint(_element, _textColor.HasValue
            ? new TextHintData { Text = _text, TextColor = _textColor.Value, HintAlign = _align }
            : new TextHintData { Text = _text, HintAlign = _align });
    }

    /// <summary>
    /// Returns the created data so the caller can change it later. Platform defaults to Web, and
    /// passing System makes BindHint store nothing.
    /// </summary>
    public static void BindHint(this IHintManager _hintManager, Component _element, string _text, out TextHintData _data, TextHintData.Align _align = TextHintData.Align.Auto, HintPlatform _platform = HintPlatform.Web) {
        _data = new TextHintData { Text = _text, HintAlign = _align, Platform = _platform };
        _hintManager.BindHint(_element, _data);
    }

    public static void BindHint(this IHintManager _hintManager, IMapObjectView _mapObject) {
        var hint = new MapObjectHintData();
        hint.View = _mapObject;
        // The expiry is copied from the model's state once, at bind time.
        hint.ExpiresDate = _mapObject.Model.StateExpiresDate;
        _hintManager.BindHint(_mapObject.Clickable, hint);
    }

    public static void UnbindHint(this IHintManager _hintManager, IMapObjectView _mapObject)
    {
        // Views without a Clickable are skipped, since they were bound under that component.
        if (_mapObject.Clickable != null)
        {
            _hintManager.UnbindHint(_mapObject.Clickable);
        }
    }
}
