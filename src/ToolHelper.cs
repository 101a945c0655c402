using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;
using System.Security.Cryptography;
using System.Text;

#if UNITY_METRO
#endif

public class ToolHelper 
{
    public class TimeSchema
    {
        public TimeSchema(string _secondId, string _minuteId, string _hourId, string _dayId)
        {
            Hour = _hourId;
            Minute = _minuteId;
            Second = _secondId;
            Day = _dayId;
        }
        
        public string Hour { get; private set; }
        public string Minute { get; private set; }
        public string Second { get; private set; }
        public string Day { get; private set; }
    }
    
    public const string STYLE_INJECTION = "<style name='{0}'>{1}</style>";
    public const string KILO = "K";
    public const string MEGA = "M";
    public const long SECOND = 1000;
    public const long MIN = 60 * SECOND;
    public const long HOUR = MIN * 60;
    public const long DAY = HOUR * 24;    
    
    private const char BASE64_CHAR_OLD = ' ';
    private const char BASE64_CHAR_NEW = '+';
    
    private static readonly DateTime ZeroDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
    public static readonly TimeSchema SHORT_TIME_SCHEMA = new TimeSchema("second_time", "min_time", "hour_time", "day_time");
    public static readonly TimeSchema DIALOG_TIME_SCHEMA = new TimeSchema("second_time_dialog", "min_time_dialog", "hour_time_dialog", "day_time_dialog");

    /// <summary>
    /// How many time blocks StringifyTime shows: down to the seconds, all four (days to seconds).
    /// </summary>
    public enum SHORT_TIME_ACCURANCE
    {
        SECONDS = 4
    }
    
    public static Vector3 ScreenToPlanePoint (Vector3 _point)
    {
        Ray ray = Camera.main.ScreenPointToRay(_point);
        
        Plane plane = new Plane(new Vector3(0, 1, 0), 0);
        float enter;
        plane.Raycast(ray, out enter);
        return ray.GetPoint(enter);
    }

    public static Vector3 PlaneToScreenPoint (Vector3 _point)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(_point);
        point.y = Screen.height - point.y;
        return point;
    }

    public static Vector3 FixStep (Vector3 _pos, int _step)
    {
        if (_step < 1)
        {
            throw new Exception("Step must be greater than 0");
        }

        Vector3 rest = new Vector3();
        rest.x = ((float)Math.Round((double)(_pos.x / _step))) * _step;
        rest.y = _pos.y;
        rest.z = ((float)Math.Round((double)(_pos.z / _step))) * _step;
        return rest;
    }

    /// <summary>
    /// Returns list components of system Unity3D Component or its successors
    /// that where caught with pass in via the main camera of _position.
    /// Optional you apply layer of collider objects. 
    /// Existent camera condition without optional parameter _layerName.
    /// Detection on both dimensions. (For all layers)
    /// </summary>
    /// <param name="_position">Screen position X and Y coordinates</param>  
    /// <param name="_layerName">Optional layer of collider objects</param>
    public static List<T> GetByRaycast<T>(Vector2 _position, string _layerName = null) where T : Component
    {
        Camera camera = Camera.main;

        if (camera == null || !camera.enabled || !camera.gameObject.activeSelf)
        {
            DebugLogs.D.LogWarning("Events", "Main Camera not available");
            return new List<T>();
        }

        Ray ray = camera.ScreenPointToRay(_position);
        RaycastHit[] hits = (_layerName == null) ? Physics.RaycastAll(ray) : Physics.RaycastAll(ray, 200, 1 << LayerMask.NameToLayer(_layerName));

        Array.Sort(hits, (_left, _right) => _left.distance.CompareTo(_right.distance));

        List<T> results = new List<T>(hits.Length);
        foreach (RaycastHit hit in hits)
        {
            T component = hit.transform.GetComponent<T>();
            if (component != null)
            {
                results.Add(component);
            }
        }
        return results;
    }
    
    public static string GetDayMonthString (double _unixTimeStamp)
    {
        DateTime time = UnixTimeStampToDateTime(_unixTimeStamp);
        string year = time.Year.ToString();

        CultureInfo culture;
        try
        {
            culture = UWP.UWPWrapper.GetCultureInfo(Locale.Instance.CurrentLanguage.Culture);
        }
        catch (Exception)
        {
            culture = CultureInfo.InvariantCulture;
        }

        string gameTime = time.ToString("d", culture);
        if (culture.Name == "zh-HK")
        {
            gameTime = gameTime.Remove(0, 3);
        }
        else if (gameTime.EndsWith(year))
        {
            gameTime = gameTime.Remove(gameTime.Length - 5);
        }
        else if (gameTime.StartsWith(year))
        {
            gameTime = gameTime.Remove(0, 5);
        }

        return gameTime;
    }
    
    public static string StringifyValue(long _value, Rect _rect, GUIStyle _style, string _additionStyleName = null)
    {
        string formatedValue = _value.ToString("N0");
        long decreasedValue = _value;
        int multiplier = 0;
        while (_style.CalcSize(new GUIContent(formatedValue)).x > _rect.width)
        {
            decreasedValue /= multiplier > 1 ? 1000000 : 1000;
            if (decreasedValue == 0)
            {
                break;
            }

            formatedValue = decreasedValue.ToString("N0");
            ++multiplier;

            if (multiplier == 1)
            {
                formatedValue += CreateSuffix(KILO, _additionStyleName);
            }
            else
            {
                formatedValue += CreateSuffix(MEGA, _additionStyleName, multiplier - 1);
            }
        }

        return formatedValue;
    }

    public static string StringifyValue (long _value, string _additionStyleName = null)
    {
        const double MILLIARDS = 1e9;
        const double THOUSANDS = 1E6;
        if (_value >= MILLIARDS)
        {
            return (Math.Round(_value / 1000000d)).ToString("N0") + CreateSuffix(MEGA, _additionStyleName);
        }

        if (_value >= THOUSANDS)
        {
            return (Math.Round(_value / 1000d)).ToString("N0") + CreateSuffix(KILO, _additionStyleName);
        }

        return _value.ToString("N0");
    }

    public static string ParseGenderedText(string _source, string _gender)
    {
        if (PlayerPreferences.LanguageShortcut != "ru")
        {
            return _source;
        }
        if (_gender == "unknown")
        {
            return _source;
        }
        string pattern = @"\(([^)]*)\)"; // Match everything written between round brackets
        return Regex.Replace(_source, pattern, match =>
        {
            return ReplaceGenderedEntry(match.Value, _gender, _source);
        });
    }

    private static string ReplaceGenderedEntry(string _entry, string _gender, string _source)
    {
        string[] split = _entry.Substring(1, _entry.Length - 2).Split(',');
        int length = split.Length;
        if (length == 0)
        {
            throw new ArgumentException("Can't parse gendered matched text '" + _entry + "' in '" + _source + "'");
        }

        if (_gender == "female")
        {
            return split[0];
        }

        if (_gender == "male")
        {
            return split.Length > 1 ?  split[1] : string.Empty;
        }

        return _entry;
    }

    public static string SetMultiline(string _source)
    {
        string pattern = @"\s{2,}"; // Match all space more then one
        return Regex.Replace(_source, pattern, '\n'.ToString());
    }
    private static string CreateSuffix(string _suffix, string _styleName, int _repeat = 1)
    {
        string suffix = string.Empty;
        while (_repeat-- > 0)
        {
            suffix += _suffix;
        }

        return _styleName == null ? suffix : string.Format(STYLE_INJECTION, _styleName, suffix);
    }

    public static int GetHours(long _ms)
    {
        return (int)TimeSpan.FromMilliseconds(_ms).TotalHours;
    }

    public static int GetHours(double _ms)
    {
        return GetHours((long) _ms);
    }
    
    public static string StringifyTime(double _ms)
    {
        TimeSpan timeSpan = TimeSpan.FromMilliseconds(_ms);

        int totalHours = (int)timeSpan.TotalHours;
        int totalMinutes = (int)timeSpan.TotalMinutes;
        int totalSeconds = (int)timeSpan.TotalSeconds;

        if (totalHours > 0)
        {
            int minutes = (int)timeSpan.Subtract(new TimeSpan(totalHours, 0, 0)).TotalMinutes;
            return minutes == 0
                ? string.Format(Locale.Instance.GetString("hour_time"), totalHours)
                : string.Format(Locale.Instance.GetString("hour_time"), totalHours) + " " + string.Format(Locale.Instance.GetString("min_time"), minutes);
        }
        
        if (totalMinutes > 0) 
        {
            int seconds = (int)timeSpan.Subtract(new TimeSpan(0, totalMinutes, 0)).TotalSeconds;
            return seconds == 0
                ? string.Format(Locale.Instance.GetString("min_time"), totalMinutes)
                : string.Format(Locale.Instance.GetString("min_time"), totalMinutes) + " " + string.Format(Locale.Instance.GetString("second_time"), seconds);
        }

        if (totalSeconds > 0) 
        {
            return string.Format(Locale.Instance.GetString("second_time"), totalSeconds);
        }

        return string.Empty;
    }

    public static string StringifyTime(double _ms, TimeSchema _timeSchema, int _maxBlocksCount = int.MaxValue)
    {
        Dictionary<string, long> timeFormatMap = new Dictionary<string, long>
        {
            { _timeSchema.Day,    DAY    },
            { _timeSchema.Hour,   HOUR   },
            { _timeSchema.Minute, MIN    },
            { _timeSchema.Second, SECOND }
        };
        long timeLeft = Convert.ToInt64(_ms);
        string result = string.Empty;
        int appliedBlocksCount = 0;

        timeLeft += SECOND;
        foreach (KeyValuePair<string, long> entry in timeFormatMap)
        {
            long timeCount = timeLeft / entry.Value;

            if (timeCount <= 0)
            {
                if (string.IsNullOrEmpty(result))
                {
                    continue;
                }

                break;
            }
            result += string.Format(Locale.Instance.GetString(entry.Key), timeCount) + " ";
            timeLeft = timeLeft - (timeCount * entry.Value);

            if (++appliedBlocksCount >= _maxBlocksCount)
            {
                break;
            }
        }

        return result.Length > 0 ? result.Remove(result.Length - 1) : result;
    }
    
    public static string MsToTime(long _ms, bool _short = false)
    {
        TimeSpan time = TimeSpan.FromMilliseconds(_ms);
        int hours = (int) time.TotalHours;
        int minutes = time.Minutes;
        int seconds = time.Seconds;

        var res = string.Empty;
        if (!_short || hours > 0)
        {
            res += hours + ":";
        }
        
        res += string.Format("{0:00}", minutes);
        
        if (!_short || hours == 0)
        {
            res += string.Format(":{0:00}", seconds);
        }

        return res;
    }

    public static Color HexToColor(string _hex)
    {
        byte r = byte.Parse(_hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(_hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(_hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    public static DateTime UnixTimeStampToDateTime(double unixTimeStamp, bool toLocalTime = true)
    {
        DateTime localTime = ZeroDate.AddMilliseconds(unixTimeStamp);
        if (toLocalTime)
        {
            return localTime.ToLocalTime();
        }

        return localTime;
    }
    
    public static string TimeStampToChatFormat(double unixTimeStamp)
    {
        DateTime curr = UnixTimeStampToDateTime(unixTimeStamp, true);
        DateTime provided = UnixTimeStampToDateTime(TimeProvider.Instance.GetTime(), true);
        TimeSpan diff = provided - curr;

        CultureInfo culture;
        try
        {
            culture = UWP.UWPWrapper.GetCultureInfo(Locale.Instance.CurrentLanguage.Culture);
        }
        catch (Exception)
        {
            culture = CultureInfo.InvariantCulture;
        }

        if (curr.Day == provided.Day && diff.TotalDays < 1)
        {
            return curr.ToString("t", culture);
        }

        return curr.ToString("d", culture);
    }

#region Base64
    public static long DateTimeToUnix(DateTime dateTime)
    {
        return (long)dateTime.Subtract(ZeroDate).TotalMilliseconds;
    }
    
    public static string Base64Encode(string _data)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_data);
        return Convert.ToBase64String(bytes);
    }

    public static string Base64Decode(string _data)
    {
        var base64char = _data.Replace(BASE64_CHAR_OLD, BASE64_CHAR_NEW);
        byte[] data = Convert.FromBase64String(base64char);
        return System.Text.Encoding.UTF8.GetString(data);
    }
#endregion

    public static int GetFirstBit(int _value)
    {
        return ((int.MaxValue - _value) + 1) & _value;
    }
    
    public static int Contain(int _what, int _from, int _to) 
    {
        if (_what < _from) 
        {
            _what = _from;
        }
        
        if (_what > _to) 
        {
            _what = _to;
        }
        
        return _what;
    }
    
    public static R Reduce<T, R>(IEnumerable<T> coll, Func<R, T, R> fn, R init = default(R)) {
        var acc = init;
        foreach (var x in coll) {
            acc = fn(acc, x);
        }

        return acc;
    }

    public static List<T> Filter<T>(IEnumerable<T> coll, Predicate<T> p) {
        return Reduce(coll, (acc, e) => {
            if(p(e)) {
                acc.Add(e);
                return acc;
            } else {
                return acc;
            }
        }, new List<T>());
    }

    public static bool Exists<T>(IEnumerable<T> coll, Predicate<T> p) {
        foreach(var xy in coll) {
            if(p(xy))
                return true;
        }

        return false;
    }

    public static string Str<T, R>(IEnumerable<T> coll, Func<T,R> stringifyer = null, string separator = " ") {
        return Reduce(coll, (acc,x) => {
            R value = stringifyer(x);
            return acc + separator + (value == null ? "null" : value.ToString());
        }, string.Empty);
    }

    public static List<R> Map<T, R>(IEnumerable<T> coll, Func<T, R> fn) {
        var res = new List<R>();
        foreach (var x in coll) {
            res.Add(fn(x));
        }

        return res;
    }

    public static string ArabianToRome(int _num)
    {
        switch (_num)
        {
            case 1:
            {
                return "I";
            }
            case 2:
            {
                return "II";
            }
            case 3:
            {
                return "III";
            }
            case 4:
            {
                return "IV";
            }
            case 5:
            {
                return "V";
            }
            case 6:
            {
                return "VI";
            }
            case 7:
            {
                return "VII";
            }
            case 8:
            {
                return "VIII";
            }
            case 9:
            {
                return "IX";
            }
            case 10:
            {
                return "X";
            }
        }

        return null;
    }

    public static List<R> MapIndexed<T, R>(IEnumerable<T> coll, Func<T, int, R> fn)
    {
        var counter = 0;
        var res = new List<R>();
        
        foreach (var x in coll)
        {
            res.Add(fn(x, counter));
            counter++;
        }

        return res;
    }

    public static void DoSeq<T>(IEnumerable<T> coll, Action<T> fn) {
        foreach (var c in coll) {
            fn(c);
        }
    }


    /// <summary>
    /// Useful when sorting arrays as inplace not returns a value.
    /// Array.Sort(arr) <==> Sort(arr) 
    /// </summary>
    public static Array Sort(Array a)
    {
        Array.Sort(a);
        return a;
    }
    
    /// <summary>
    /// The maybe monad. Use like this:
    /// 
    /// WithMaybe(() => SomeExpression, (x) => {
    ///     // Do something with x
    /// }, () => {
    ///     // Do something instead when returned value
    ///     // from the expression is null
    /// });
    /// </summary>
    /// <typeparam name="R">The type of the returned value from the action with Monad</typeparam>
    /// <typeparam name="X">The initial type of the tested value</typeparam>
    /// <param name="getter">Getter of tested value</param>
    /// <param name="with">Value found</param>
    /// <param name="without">Value not found</param>
    public static R WithMaybe<R, X>(Func<X> getter, Func<X, R> with, Func<R> without = null)
    {
        var val = getter();

        if (Nullable.GetUnderlyingType(typeof(X)) != null)
        {
            throw new InvalidOperationException("The WithMaybe monad cannot be used with Nullable types coz Unity3D is shit");
        }
        
        if (val != null)
        {
            return with(val);
        }
        
        return without != null ? without() : default(R);
    }

    public static void WithMaybe<X>(Func<X> getter, Action<X> with, Action without = null)
    {
        var val = getter();
        
        if (Nullable.GetUnderlyingType(typeof(X)) != null)
        {
            throw new InvalidOperationException("The WithMaybe monad cannot be used with Nullable types coz Unity3D is shit");
        }
        
        if (val != null)
        {
            with(val);
        }
        else
        {
            if (without != null)
            {
                without();
            }
        }
    }

    public static R WithMaybe<R, X>(X value, Func<X, R> with, Func<R> without = null)
    {
        if (Nullable.GetUnderlyingType(typeof(X)) != null)
        {
            throw new InvalidOperationException("The WithMaybe monad cannot be used with Nullable types coz Unity3D is shit");
        }
        
        return value != null ? with(value) : without != null ? without() : default(R);
    }

    public static void WithMaybe<X>(X value, Action<X> with, Action without = null)
    {
        if (value != null)
        {
            with(value);
        }
        else
        {
            if (without != null)
            {
                without();
            }
        }
    }

    public static float GetUsedMemoryMb(double bytes)
    {
        return (float)((bytes / 1024) / 1024);
    }

    public static string Md5Hash(string instr)
    {
        var md5Hasher = MD5.Create();

        var data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(instr));
        var sBuilder = new StringBuilder();

        for (var i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }

        return sBuilder.ToString();
    }
    
    public static float GetDeltaFromInterval(float _from, float _to, float _value)
    {
        float result = Mathf.Lerp(_from, _to, Mathf.Abs(_value)) - _from;
        if (_value < 0f)
        {
            result *= -1f;
        }

        return result;
    }
}
