using System;
using System.Collections.Generic;
using UnityEngine;

public class FontsCache
{
    public enum FontSize
    {
        Bigger = 0,
        Smaller = 1
    }

    private readonly IFontSizeProvider mFontSizeProvider;

    /// <summary>
    /// Здесь должен быть кэш, который будет хранить шрифты, которые уже были загружены.
    /// </summary>
    private readonly Dictionary<string, UnityEngine.Font> mFontsCache = new Dictionary<string, Font>();

    public FontsCache()
    {
        mFontSizeProvider = new AndroidFontSizeProvider();
    }

    public int GetActualFontSize(string _fontName, int _defaultSize)
    {
        return mFontSizeProvider.GetActualFontSize(_fontName, _defaultSize);
    }

    /// <summary>
    /// Запрашивает шрифт со всеми подходящими параметрами
    /// </summary>
    /// <param name="_fontName">Имя шрифта [может быть null, провакирует дефолтное поведение - используется UI шрифт]</param>
    /// <param name="_defaultFontSize">Рассчитанный размер шрифта на основании разрешения экрана</param>
    /// <param name="_result">Коллбек, принимающий шрифт и размер шрифта</param>
    public void GetFont(string _fontName, int _defaultFontSize, Action<Font, int> _result)
    {
        if (string.IsNullOrEmpty(_fontName))
        {
            // An empty name means the default UI font, signalled by a null font with the unchanged
            // size.
            _result(null, _defaultFontSize);
            return;
        }

        // The size is computed before loading, so the callback always gets the adjusted size even
        // when the font loads later.
        int fontSize = GetActualFontSize(_fontName, _defaultFontSize);

        if (!mFontsCache.ContainsKey(_fontName))
        {
            // load
            LoadFont(_fontName, (_loadedFont) => _result(_loadedFont, fontSize));
        }
        else
        {
            _result(mFontsCache[_fontName], fontSize);
        }
    }

    private void LoadFont(string _name, Action<Font> _loaded)
    {
        // Callers asking for the same uncached font before it arrives each start their own load;
        // the last one stored wins.
        ResourceStorage.Instance.GetUnsafe<Font>(_name, (_font) =>
            {
                mFontsCache[_name] = _font;
                _loaded(_font);
            });
    }
}
