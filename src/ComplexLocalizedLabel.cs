/*
 * Turns a localized string containing newline breaks and style tags of the form start tag, style
 * name, closing quote and bracket, text, end tag into rows of separately styled NGUI labels.
 * Create clears earlier output, builds a vertical layout on this object and hands the text to the
 * shared parser. The parser splits the text into lines and each line into runs, then clones the
 * hidden default label once per run. It styles each clone with a font, size and colour from a
 * named style or from the default label. Each line gets its own horizontal layout, and that layout
 * is chained to the column so that a change in any line lays the column out again.
 */
using System.Collections.Generic;
using UnityEngine;
using Tools;
using Object = UnityEngine.Object;

public class ComplexLocalizedLabel : MonoBehaviour
{
    #region Nested Types
    /// <summary>
    /// Owns the vertical column layout on the container and tracks the line layouts wired into it.
    /// </summary>
    class LayoutController
    {
        public LayoutController(GameObject _container, Align align)
        {
            mLayout = _container.GetComponent<Layout>();
            if (mLayout == null)
            {
                mLayout = _container.AddComponent<Layout>();
            }
            mLayout.arrangement = UIGrid.Arrangement.Vertical;
            mLayout.ElementAlign = align;
        }

        public Layout mLayout { get; private set; }

        private List<Layout> mChildrenLayout;

        private List<Layout> mLayoutList = new List<Layout>();

        public void AddChild(Layout layout)
        {
            mLayoutList.Add(layout);
            // Any line that repositions makes the whole column reposition, so the column keeps
            // line heights and widths in step.
            layout.OnReposition += mLayout.Reposition;
        }

        /// <summary>
        /// Unsubscribes the column from every line layout; the owner calls this from OnDestroy.
        /// </summary>
        public void Destroy()
        {
            foreach (Layout layout in mLayoutList)
            {
                layout.OnReposition -= mLayout.Reposition;
            }
        }
    }

    class FontStyleParser
    {
        public const string START_ID = "<style name='";
        public const string ATRIBUTE_END_ID = "'>";
        public const string END_ID = "</style>";
        public const string NEXT_LINE = "\n";

        /// <summary>
        /// This field and mFonts are static but are filled by the instance constructor, so setting
        /// Inatance to null makes the next access rebuild both.
        /// </summary>
        private static StylePool mPool;

        private FontStyleParser()
        {           
            mPool = new StylePool();

            // Gathers every loaded Font, including ones not in the scene. When several fonts share
            // a name, the first one found wins.
            Object[] all = Resources.FindObjectsOfTypeAll(typeof(Font));
            mFonts = new Dictionary<string, Font>();
            foreach (Font font in all)
            {
                if (! mFonts.ContainsKey(font.name))
                    mFonts.Add(font.name, font);
            }
        }

        private static FontStyleParser mI;

        public static FontStyleParser Inatance
        {
            get
            {
                if (mI == null)
                {
                    mI = new FontStyleParser();
                }
                return mI;
            }
            set { mI = value; }
        }

        private struct LabelData
        {
            public string Text;
            public StylePool.Style Style;

            public LabelData(string _text, StylePool.Style _data)
            {
                Text = _text;
                Style = _data;
            }
        }

        public void Create(string _text, UILabel _defaultLabel, GameObject _container, LayoutController linesLayout, Align containerAlign = Align.Center)
        {
            // A single counter is shared by container and label names, so every generated name
            // under the container is unique.
            uint index = 0;

            // The fallback style copies the default label's font name, size and colour; runs
            // outside a tag, or with an unknown style, use it.
            StylePool.Style defStyle = new StylePool.Style("__default", _defaultLabel.trueTypeFont.name, _defaultLabel.fontSize, _defaultLabel.color);

            string[] lines = _text.Split(new string[] {NEXT_LINE}, System.StringSplitOptions.None);

			linesLayout.mLayout.sorted = true;

            Layout layout;
            // An empty object cloned as each line container; it is destroyed after the loop so
            // that it does not stay in the scene.
            GameObject lineTemplate = new GameObject();
            foreach (string lineText in lines)
            {
                List<LabelData> labelsDatas = PrepareLineLabelData(lineText, defStyle);

                GameObject line = NGUITools.AddChild(_container, lineTemplate);
                line.name = "CONTAINER" + index++;
                layout = line.AddComponent<Layout>();
                layout.arrangement = UIGrid.Arrangement.Horizontal;
                layout.ElementAlign = containerAlign;
                layout.Align = Align.Center;
                layout.sorted = true;
                foreach (LabelData labelData in labelsDatas)
                {
                    UILabel label = CreateLabel(_defaultLabel.gameObject, line);
                    // The default label is deactivated before parsing, so each clone has to be
                    // switched on.
                    NGUITools.SetActive(label.gameObject, true);
                    UpdateLabelStyle(label, labelData);

                    label.name = "LABEL" + index++;
                    layout.AddLast(label.transform);
                }
                // Each line is laid out before it joins the column, so the column sees its final
                // size.
                layout.Reposition();
                linesLayout.AddChild(layout);
            }

            Object.DestroyImmediate(lineTemplate);
            
            linesLayout.mLayout.ResetElements();
        }

        private static Dictionary<string, Font> mFonts;

        private Font GetFont(string _name)
        {
            Font font = null;
            if (mFonts != null)
            {
                mFonts.TryGetValue(_name, out font);        
            }

            return font;
        }

        /// <summary>
        /// For example, "Hi " + tag(red) + "there" + end tag + " you" splits on the start tag into
        /// "Hi " and a block beginning "red" + quote-bracket. The first block has no quote-bracket,
        /// so it becomes a default run. In the second block the quote-bracket sits at 3, giving
        /// style "red" and text from 5 to the end tag at 10, "there". After that the index is 18,
        /// which is less than the block length of 22, so " you" becomes a default run.
        /// </summary>
        private List<LabelData> PrepareLineLabelData(string _line, StylePool.Style _defaultStyle)
        {
            List<LabelData> result = new List<LabelData>();

            string[] blocks = _line.Split(new string[] { START_ID }, System.StringSplitOptions.None);
            foreach (string block in blocks)
            {
                // Splitting text that starts with a tag yields an empty first block, which is
                // skipped here.
                if (block == string.Empty)
                    continue;

                int index = block.IndexOf(ATRIBUTE_END_ID);

                // The quote-bracket must come after at least one character, so a block with an
                // empty style name falls to the else branch and is shown as plain text.
                if (index > 0)
                {
                    string style = block.Substring(0, index);

                    index += ATRIBUTE_END_ID.Length;

                    int endId = block.IndexOf(END_ID);
                    // Without a closing tag in the same block, the rest of the block is the styled
                    // run.
                    if (endId < 0)
                        endId = block.Length;
                    result.Add(new LabelData(block.Substring(index, endId - index), GetStyle(style, _defaultStyle)));

                    index = endId + END_ID.Length;
                    if (index < block.Length)
                    {
                        result.Add(new LabelData(block.Substring(index), _defaultStyle));
                    }
                }
                else
                {
                    result.Add(new LabelData(block, _defaultStyle));
                }
            }
            return result;
        }

        private StylePool.Style GetStyle(string _styleName, StylePool.Style _defaultStyle)
        {
            StylePool.Style style = mPool[_styleName];
            // A style whose Name is null or empty counts as unknown and falls back to the default.
            return string.IsNullOrEmpty(style.Name) ? _defaultStyle : style;
        }

        private UILabel CreateLabel(GameObject _prefab, GameObject _parent)
        {
            GameObject labelObject = NGUITools.AddChild(_parent, _prefab);
            // Places the new label above the depth of the line's existing children, so later runs
            // draw on top.
            NGUITools.AdjustDepth(labelObject, NGUITools.CalculateNextDepth(_parent));
            return labelObject.GetComponent<UILabel>();
        }

        private void UpdateLabelStyle(UILabel _label, LabelData _data)
        {
            StylePool.Style style = _data.Style;
            _label.trueTypeFont = GetFont(style.Font);
            _label.fontSize = style.Size;
            _label.color = style.Color.Value;
            _label.text = _data.Text;
            _label.pivot = UIWidget.Pivot.Left;
            // A left pivot with free resizing lets each label size itself to its text, so the
            // horizontal layout can line the runs up end to end.
            _label.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
    }

    #endregion

    /// <summary>
    /// Alignment of the vertical column, applied when Create builds the LayoutController.
    /// </summary>
    public Align align
    {
        get { return mAlign; }
        set { mAlign = value; }
    }

    [SerializeField] private UILabel mDefaultLabel;
    [SerializeField] private Align mAlign = Align.Center;
    /// <summary>
    /// Alignment passed to each line's horizontal layout for the labels inside it.
    /// </summary>
    [SerializeField]private Align mElementAlign = Align.Center;

    bool invalidated = false;

    private LayoutController mLayout;

    /// <summary>
    /// Each Init overload formats a Locale string and rebuilds the label rows from it.
    /// </summary>
    public void Init(string _key, object _arg0)
    {
        Create(Locale.Instance.GetString(_key, _arg0));
    }

    public void Init(string _key, object _arg0, object _arg1)
    {
        Create(Locale.Instance.GetString(_key, _arg0, _arg1));
    }

    public void Init(string _key, object _arg0, object _arg1, object _arg2)
    {
        Create(Locale.Instance.GetString(_key, _arg0, _arg1, _arg2));
    }

    public void Init(string _key, params object[] args)
    {
        Create(Locale.Instance.GetString(_key, args));
    }

    public void Init(string _string)
    {
        Create(_string);
    }

    public void OnDestroy()
    {
        if (mLayout == null)
            return;

        mLayout.Destroy();
    }

    public void Reposition()
    {
        if (mLayout == null)
            return;

        mLayout.mLayout.Reposition();
    }

    private void Create(string _key)
    {
        Clear();

        mLayout = new LayoutController(gameObject, mAlign);

        NGUITools.SetActive(mDefaultLabel.gameObject, false);
        FontStyleParser.Inatance.Create(_key, mDefaultLabel, gameObject, mLayout, mElementAlign);
    }

    private void Clear()
    {
        // First removes every generated label, keeping the default label, which acts as the
        // template.
        gameObject.GetComponentsInChildren<UILabel>().ForEach(label =>
        {
            if (label != mDefaultLabel)
                Destroy(label.gameObject);
        });
        // Then removes every other child object, such as line containers, but keeps the root and
        // the default label's object. Destroy is deferred until the end of the frame.
        gameObject.GetComponentsInChildren<Transform>().ForEach(transform =>
        {
            if (transform.gameObject.GetComponent<UILabel>() != mDefaultLabel && transform != gameObject.transform)
                Destroy(transform.gameObject);
        });
    }
    
    /// <summary>
    /// Drops the parser singleton, so the next use rescans the loaded fonts and creates a new style
    /// pool.
    /// </summary>
    public static void FontStyleParserClear()
    {
        FontStyleParser.Inatance = null;
    }
}
