/*
 * Loads named text styles from the "styles" XML text asset and lays them over a caller's GUIStyle.
 * The constructor asks ResourceStorage for the asset and parses it in the callback, so mStyles is
 * filled only when that callback runs, and lookups made before then miss. Each style element
 * becomes a Style keyed by its name attribute. GetStyle copies a default GUIStyle and overrides
 * only the color, font, size and vertical offset that the matching Style sets.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Globalization;
using System.IO;

public class StylePool
{
	public  const string STYLE_TAG_NAME  = "style";
	
	public const string NAME_ATRIBUTE  = "name";
	public const string FONT_ATRIBUTE = "font";
	public const string SIZE_ATRIBUTE = "size";
	public const string COLOR_ATRIBUTE = "color";
	public const string FONT_OFFSET_Y = "offset_y";

	/// <summary>
	/// Immutable record of one parsed style; a null Font, Color or OffsetY means the style leaves
	/// that part of the base GUIStyle untouched.
	/// </summary>
	public struct Style
	{
		public Style(string _name , string _font , int _size , Color? _color = null, float? _offsetY = null)
		{
			this.Name = _name;
			this.Font = _font;
			this.Size = _size;
			this.Color = _color;
            this.OffsetY = _offsetY;
		}

		public string Name { get; private set; }

		public string Font { get; private set; }

		public int Size { get; private set; }

		public Color? Color { get; private set; }

        public float? OffsetY { get; private set; }

        public override string ToString()
        {
            return "Name = " + Name + "; Font = " + Font + "; Size = " + Size + "; Offset = " + OffsetY + "; Color = " + Color;
        }
    }
    
    /// <summary>
    /// Keyed by the name attribute and filled by ParceStyleXML, since the indexer setter is
    /// private.
    /// </summary>
    private Dictionary<string, Style> mStyles = new Dictionary<string,Style>();

    public StylePool()
    {
        ResourceStorage.Instance.GetUnsafe<TextAsset>("styles", (_textAsset) =>
        {
            // The asset text is turned back into UTF-8 bytes so XmlDocument.Load can read it as a
            // stream.
            byte[] _data = System.Text.Encoding.UTF8.GetBytes(_textAsset.text);
            using (MemoryStream memoryStream = new MemoryStream(_data))
            {
                ParceStyleXML(memoryStream);
            }
        });
    }
	
	public Style this[string _name]
	{
		get
		{
			// An unknown name yields a default Style (null Font and Color, Size 0, no offset), so
			// GetStyle returns an unchanged copy of the default style instead of throwing.
			return mStyles.ContainsKey(_name) ? mStyles[_name] : new Style();
		}
		private set
		{
			mStyles[_name] = value;
		}
	}
	
	public GUIStyle GetStyle(string _styleName , GUIStyle _defaultStyle)
	{
		StylePool.Style _selectedStyle = this[_styleName];
		
		// Working on a copy keeps the caller's default style unmodified.
		GUIStyle _resultStyle = new GUIStyle(_defaultStyle);
		
		if(_selectedStyle.Color != null)
		{
			_resultStyle.normal.textColor = _selectedStyle.Color.Value;
			
		}
		
		if (_selectedStyle.Font != null)
        {
            // Font and size are assigned in the cache's callback with the size it passes back; a
            // style with no size attribute asks for size 0.
            GuiSystem.FontsCache.GetFont(_selectedStyle.Font, _selectedStyle.Size, (_font, _size) =>
            {
                _resultStyle.font = _font;
                _resultStyle.fontSize = _size;
            });
		}
        if (_selectedStyle.OffsetY != null)
        {
            // The offset is scaled by GuiManager.I.YRate; for example offset_y 2 with YRate 1.5
            // gives contentOffset (0, 3).
            _resultStyle.contentOffset = Vector2.up * _selectedStyle.OffsetY.Value * GuiManager.I.YRate;
        }
		
		return _resultStyle;
	}
	
	private void ParceStyleXML(MemoryStream _sourceData)
	{
		XmlDocument _styleDoc = new XmlDocument();
		_styleDoc.Load(_sourceData);
		
		// Matching elements are returned at any depth, in document order.
		XmlNodeList _styleList = _styleDoc.GetElementsByTagName(STYLE_TAG_NAME);
		
		foreach (XmlNode _styleNode in _styleList)
		{			
			string _name = null;
			string _font = null;
			
			int _size = 0;
			
			Color? _color = null;
		    float? _offsetY = null;
			
			_name = ParseXMLAttribute(_styleNode , NAME_ATRIBUTE);
            // A style without a name aborts the whole parse; styles read before it stay in
            // mStyles.
            if (_name == null)
            {
                throw new System.Exception("Styles has unnamed node");
            }
						
			_font = ParseXMLAttribute(_styleNode , FONT_ATRIBUTE);
			
			// A missing or non-numeric size leaves _size at 0 because TryParse fails without
			// throwing.
			int.TryParse(ParseXMLAttribute(_styleNode , SIZE_ATRIBUTE) , out _size);
			
			_color = ParceColor(ParseXMLAttribute(_styleNode , COLOR_ATRIBUTE));

            _offsetY = ParceFloat(ParseXMLAttribute(_styleNode , FONT_OFFSET_Y));
						
		    // Dictionary.Add throws on a repeated name, so each style name must appear once in the
		    // file.
		    mStyles.Add(_name , new Style(_name, _font, _size, _color, _offsetY));
		}
	}

    private float? ParceFloat(string _data)
    {
        if (_data == null) return null;
        // The value is read with the invariant culture, so a decimal point is the separator on every
        // locale.
        return float.Parse(_data, CultureInfo.InvariantCulture);
    }
	
	private Color? ParceColor(string _color)
	{
		if(_color == null) return null;
		
		ulong _value;

        // The text must be plain hex digits; malformed text throws FormatException.
        _value = ulong.Parse(_color , NumberStyles.HexNumber);
		
		// The low 24 bits are read as RRGGBB and each byte is divided by 256; "FF8000" gives red
		// 255/256, green 128/256, blue 0, and the three-argument Color constructor sets alpha to
		// 1.
		return new Color(((_value & 0xff0000) >> 0x10)/256f , ((_value & 0xff00) >> 0x8)/256f, (_value & 0xff)/256f);
	}

    /// <summary>
    /// Returns null when the attribute is absent, which the parse helpers treat as "not set"; it
    /// throws for a null node, a node with no attribute collection, or an empty attribute name.
    /// </summary>
    public string ParseXMLAttribute(XmlNode _node , string _attributeName)
    {
        if (_node == null)
        {
            throw new System.ArgumentNullException("_node");
        }
        if (_node.Attributes == null)
        {
            throw new System.Exception("No attributes");
        }
        if (string.IsNullOrEmpty(_attributeName))
        {
            throw new System.ArgumentNullException("_attributeName");
        }
        if (_node.Attributes[_attributeName] == null)
        {
            return null;
        }
        return _node.Attributes[_attributeName].Value;
    }
} 
