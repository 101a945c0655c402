/*
 * Turns one tutorial stage hash into read-only properties once, in the constructor through Parse.
 * Small static readers treat an absent key and a key holding null the same way: strings come back
 * null, bools false, and vectors and elements null. Nested maps and lists also stay null rather
 * than empty. The nested sections keep the hash's shape: per-screen string lists, per-screen
 * highlight lists, per-screen element flags and a list of view effects. Completion is described by
 * up to three fields: a screen opened, a screen closed, or a screen and button pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage of a tutorial quest: what it locks, shows and highlights, and what completes it (a
/// screen opened or closed, or a button clicked). Absent keys leave their part unset (null/false).
/// </summary>
public class TutorialStageDefinition : BaseDefinition
{
    /// <summary>
    /// The tutorial marks put on one GUI element.
    /// </summary>
    public class GuiHighlightParams
    {
        public class Element
        {
            public string PrefabName;
            public Orientation? Orientation;
            public Vector2? Offset;
            /// <summary>
            /// Stays 1 when "size_factor" is absent, so an unset factor and an explicit 1 look the
            /// same.
            /// </summary>
            public float SizeFactor = 1;
        }

        public string ElementName;
        public Element Arrow;
        public Element Bubble;
        public Element Scaler;
        public bool HasHightlight;
    }

    /// <summary>
    /// An effect prefab put on the map views of one type.
    /// </summary>
    public class ViewEffectParams
    {
        public string ViewTypeId;
        public string PrefabName;
    }

    public string Hint { get; private set; }
    public bool HideTutorHint { get; private set; }
    public string NeedScreen { get; private set; }
    public bool LockCamera { get; private set; }
    public bool LockView { get; private set; }
    public string[] LockExceptionsView { get; private set; }
    public bool LockGui { get; private set; }
    public Dictionary<string, List<string>> LockExceptionsGui { get; private set; }
    public string MarketItemId { get; private set; }
    public Vector3? MarketItemPosition { get; private set; }
    public string FocusCameraView { get; private set; }
    public Vector3? FocusCameraCoords { get; private set; }
    public string FocusView { get; private set; }
    public bool ShowMainScreen { get; private set; }
    public string HighlightView { get; private set; }
    public Dictionary<string, List<GuiHighlightParams>> HighlightGui { get; private set; }
    public Dictionary<string, Dictionary<string, bool>> DisableGui { get; private set; }
    public List<ViewEffectParams> ViewEffects { get; private set; }
    public List<string> Dialogs { get; private set; }
    public string CompleteScreenOpened { get; private set; }
    public string CompleteScreenClosed { get; private set; }
    /// <summary>
    /// The key is the screen and the value is the button. Either part may be null if its key is
    /// missing, while the pair itself is null only when "complete_button_clicked" is absent or
    /// null.
    /// </summary>
    public KeyValuePair<string, string>? CompleteButtonClicked { get; private set; }

    public TutorialStageDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // A null hash leaves every property at its default: null, or false for the flags.
        if (hash != null)
        {
            Parse(hash);
        }
    }

    void Parse(AJSValue hash)
    {
        Hint = ReadString(hash, "hint");
        HideTutorHint = ReadBool(hash, "hide_tutor_hint");
        NeedScreen = ReadString(hash, "need_screen");
        LockCamera = ReadBool(hash, "lock_camera");
        LockView = ReadBool(hash, "lock_view");
        if (Has(hash, "lock_exceptions_view"))
        {
            // Converted to an array, unlike the other string lists, which stay List<string>.
            LockExceptionsView = ReadStrings(hash["lock_exceptions_view"]).ToArray();
        }
        LockGui = ReadBool(hash, "lock_gui");
        if (Has(hash, "lock_exceptions_gui"))
        {
            LockExceptionsGui = new Dictionary<string, List<string>>();
            AJSValue exceptions = hash["lock_exceptions_gui"];
            foreach (string screen in exceptions.GetPropertyNames())
            {
                LockExceptionsGui[screen] = ReadStrings(exceptions[screen]);
            }
        }
        MarketItemId = ReadString(hash, "market_item_id");
        MarketItemPosition = ReadVector(hash, "market_item_position");
        FocusCameraView = ReadString(hash, "focus_camera_view");
        FocusCameraCoords = ReadVector(hash, "focus_camera_coords");
        FocusView = ReadString(hash, "focus_view");
        ShowMainScreen = ReadBool(hash, "show_main_screen");
        HighlightView = ReadString(hash, "highlight_view");
        if (Has(hash, "highlight_gui"))
        {
            HighlightGui = new Dictionary<string, List<GuiHighlightParams>>();
            AJSValue screens = hash["highlight_gui"];
            foreach (string screen in screens.GetPropertyNames())
            {
                List<GuiHighlightParams> list = new List<GuiHighlightParams>();
                // Each screen maps to an array of objects, one per GUI element; an element without
                // an "arrow", "bubble" or "scaler" key gets null for that mark.
                foreach (AJSValue item in screens[screen].ToList())
                {
                    list.Add(new GuiHighlightParams
                    {
                        ElementName = ReadString(item, "element_name"),
                        Arrow = ReadElement(item, "arrow"),
                        Bubble = ReadElement(item, "bubble"),
                        Scaler = ReadElement(item, "scaler"),
                        HasHightlight = ReadBool(item, "highlight")
                    });
                }
                HighlightGui[screen] = list;
            }
        }
        if (Has(hash, "disable_gui"))
        {
            DisableGui = new Dictionary<string, Dictionary<string, bool>>();
            AJSValue screens = hash["disable_gui"];
            foreach (string screen in screens.GetPropertyNames())
            {
                Dictionary<string, bool> elements = new Dictionary<string, bool>();
                foreach (string element in screens[screen].GetPropertyNames())
                {
                    // Every element key under a screen is stored with its AsBool value; unlike
                    // ReadBool, there is no Has check in front of it.
                    elements[element] = screens[screen][element].AsBool;
                }
                DisableGui[screen] = elements;
            }
        }
        if (Has(hash, "view_effects"))
        {
            ViewEffects = new List<ViewEffectParams>();
            foreach (AJSValue effect in hash["view_effects"].ToList())
            {
                // Each effect reads "type_id" and "prefab"; a missing key leaves that field null.
                ViewEffects.Add(new ViewEffectParams
                {
                    ViewTypeId = ReadString(effect, "type_id"),
                    PrefabName = ReadString(effect, "prefab")
                });
            }
        }
        if (Has(hash, "dialogs"))
        {
            Dialogs = ReadStrings(hash["dialogs"]);
        }
        CompleteScreenOpened = ReadString(hash, "complete_screen_opened");
        CompleteScreenClosed = ReadString(hash, "complete_screen_closed");
        if (Has(hash, "complete_button_clicked"))
        {
            AJSValue button = hash["complete_button_clicked"];
            CompleteButtonClicked = new KeyValuePair<string, string>(ReadString(button, "screen"), ReadString(button, "button"));
        }
    }

    static bool Has(AJSValue hash, string key)
    {
        // A key that is present but holds null counts as absent, so "hint": null leaves Hint null,
        // just like a missing key.
        return hash.HasProperty(key) && !hash[key].IsNull;
    }

    static string ReadString(AJSValue hash, string key)
    {
        return Has(hash, key) ? hash[key].AsString : null;
    }

    static bool ReadBool(AJSValue hash, string key)
    {
        // Short-circuits, so a missing or null key gives false without calling AsBool.
        return Has(hash, key) && hash[key].AsBool;
    }

    /// <summary>
    /// Takes the array value itself rather than a parent and key; callers check Has first, and each
    /// item is read with AsString.
    /// </summary>
    static List<string> ReadStrings(AJSValue list)
    {
        List<string> result = new List<string>();
        foreach (AJSValue item in list.ToList())
        {
            result.Add(item.AsString);
        }
        return result;
    }

    /// <summary>
    /// A point given as [x, y, z].
    /// </summary>
    static Vector3? ReadVector(AJSValue hash, string key)
    {
        if (!Has(hash, key))
        {
            return null;
        }
        AJSValue v = hash[key];
        // Only the first three entries are read: [4, 0, 2.5] gives (4, 0, 2.5), with each AsNumber
        // cast down to float.
        return new Vector3((float)v[0].AsNumber, (float)v[1].AsNumber, (float)v[2].AsNumber);
    }

    static GuiHighlightParams.Element ReadElement(AJSValue hash, string key)
    {
        if (!Has(hash, key))
        {
            return null;
        }
        AJSValue e = hash[key];
        GuiHighlightParams.Element element = new GuiHighlightParams.Element();
        element.PrefabName = ReadString(e, "prefab");
        if (Has(e, "orientation"))
        {
            // Parsing ignores case, so "left" and "Left" give the same Orientation; a name that
            // matches no member makes Enum.Parse throw.
            element.Orientation = (Orientation)Enum.Parse(typeof(Orientation), e["orientation"].AsString, true);
        }
        if (Has(e, "offset"))
        {
            // The offset is read as a two-entry array, [x, y].
            element.Offset = new Vector2((float)e["offset"][0].AsNumber, (float)e["offset"][1].AsNumber);
        }
        if (Has(e, "size_factor"))
        {
            element.SizeFactor = (float)e["size_factor"].AsNumber;
        }
        return element;
    }
}
