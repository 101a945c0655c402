/*
 * Hint data types: HintData carries only the platform, TextHintData adds text, colour and
 * alignment, and MapObjectHintData adds a map object view and an expiry value.
 */
using UnityEngine;

public class TextHintData : HintData {

    public enum Align {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Auto,
        TopMiddle,
        BottomMiddle,
        MiddleRight,
        MiddleLeft
    }

    public string Text;
    public Color TextColor = new Color(0f, 0.17254902f, 0.2627451f);
    public Align HintAlign = Align.Auto;
}

public class MapObjectHintData : HintData {
    public IMapObjectView View;
    public long ExpiresDate;
}

public class HintData {
    public HintPlatform Platform;
}
