/*
 * Reads price point settings from a config object with four recognized sections: a count limit,
 * per-key min and max amounts, rounding bands, and category lists of string rows. Other keys are
 * ignored, and a section that is absent leaves its property null, or 0 for the count.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Min and Max are filled from min_max_amount entries, Max and Baze from round_data entries; the
/// field a section doesn't set stays 0.
/// </summary>
public class PricepointSettingsVO
{
    public int Min;
    public int Max;
    public int Baze;
}

public class PricepointSettingsDefinition:BaseDefinition
{
    public PricepointSettingsDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }


    public int MaxPricepointsCount { private set; get; }
    public Dictionary<string, PricepointSettingsVO> MinMaxAmount { private set; get; }
    public List<PricepointSettingsVO> RoundData { private set; get; }
    public Dictionary<string, string[][]> MediaData { private set; get; }

    private void Parse(AJSValue _hash)
    {
        foreach (var key in _hash.GetPropertyNames())
        {
            AJSValue json = _hash[key];
            if (key == "max_pricepoints_count")
            {
                MaxPricepointsCount = json.AsInt;
            }
            else
            if (key == "min_max_amount")
            {
                MinMaxAmount = new Dictionary<string, PricepointSettingsVO>();
                foreach (var k in json.GetPropertyNames()) 
                {
                    MinMaxAmount[k] = new PricepointSettingsVO()
                    {
                        Min = json[k]["min"].AsInt,
                        Max = json[k]["max"].AsInt
                    };
                }
            }
            else
            if (key == "round_data")
            {
				RoundData = new List<PricepointSettingsVO> ();
                    foreach (var value in json.ToList())
                    {
                        // A band without max is open-ended through int.MaxValue, and bands keep
                        // the source order.
                        int max = value.HasProperty("max") ? value["max"].AsInt : int.MaxValue;
                        RoundData.Add(
                            new PricepointSettingsVO() { Max = max, Baze = value["baze"].AsInt }
                            );
                    }
            }
            else
            if (key == "media_data")
            {
                MediaData = new Dictionary<string, string[][]>();

                foreach (string category in json.GetPropertyNames())
                {
                    var list = json.GetProperty(category).ToList();
                    MediaData[category] = new string[list.Count][];

                    int i = 0;

                    foreach (var item in list)
                    {
                        int j = 0;
                        var innerList = item.ToList();
                        MediaData[category][i] = new string[innerList.Count];

                        // The lambda runs synchronously inside ForEach, so it sees the current i,
                        // and j restarts at 0 for each row; e.g. [["a","b"],["c"]] becomes a row
                        // of two strings and a row of one.
                        innerList.ForEach(item1 => MediaData[category][i][j++] = item1.AsString);
                        i++;
                    }
                }
            }
        }
    }
}
