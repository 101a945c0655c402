/*
 * Parses news banners from a config object whose keys are start timestamps, each value holding the
 * banner's image, text position, locale id and optional expiry, event, items, pack, minimum level
 * and text id. Banners end up sorted by start date, and LatestTimeStamp picks the newest start
 * that the current TimeProvider time has reached.
 */
using System.Collections.Generic;
using System.Linq;

public class NewsDefinition : BaseDefinition {
  public NewsDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator) {
    Parse(hash);
  }

  public long LatestTimeStamp {
    get {
      var lTimeStamp = TimeProvider.Instance.GetTime();

      // Stays 0 when no banner has started yet, and expiry is not considered, e.g. starts 100, 200
      // and 300 at time 250 give 200.
      long result = 0L;
      foreach (var b in Banners) {
        if(b.StartDate > result && lTimeStamp >= b.StartDate) {
          result = b.StartDate;
        }
      }

      return result;
    }
  }

  public bool HasNews {
    get { return Banners.Count > 0; }
  }

  public NewsBannerDefinition GetLastNewsDef() {
    // LatestTimeStamp is recomputed for every banner checked, and the first banner with that start
    // date wins.
    return Banners.FirstOrDefault(banner => banner.StartDate == LatestTimeStamp);
  }

  public List<NewsBannerDefinition> Banners { get; private set; }

  void Parse(AJSValue hash) {
    Banners = new List<NewsBannerDefinition>();
    var banners = hash.GetPropertyNames();
    foreach (var bannerDay in banners) {
      var json = hash[bannerDay];
      if(!json.IsObject) continue;
      long startTime;
      // Entries that aren't objects, or whose key isn't a whole number, are skipped.
      if(!long.TryParse(bannerDay, out startTime)) continue;
      
      string image = json["image"].AsString;
      string loctId = json["locale_id"].AsString;
      int x = json["text_x"].AsInt;
      int y = json["text_y"].AsInt;
      // Without expires_time a banner never expires.
      long expiresDate = long.MaxValue;

      if(json.HasProperty("expires_time")) {
        expiresDate = (long)json["expires_time"].AsNumber;
      }

      string eventId = null;
      if (json.HasProperty("event_id")) {
        eventId = json["event_id"].AsString;
      }

      var itemsList = new List<string>();
      if (json.HasProperty("items_id")) {
        var jsonItemsId = json["items_id"].ToList();
        foreach (var jsonItemId in jsonItemsId) {
          itemsList.Add(jsonItemId.AsString); 
        }
      }

      string packId = null;
      if (json.HasProperty("pack_id")) {
        packId = json["pack_id"].AsString;
      }

      int minLevel = 0;
      if (json.HasProperty("min_available_level")) {
        minLevel = json["min_available_level"].AsInt;
      }

      string text = json.HasProperty("text_id") ? json["text_id"].AsString : null;

      var bannerDef = new NewsBannerDefinition(startTime, expiresDate, image, eventId, itemsList.ToArray(), packId, x, y, loctId, minLevel, text);
      Banners.Add(bannerDef);
    }

    // Sorting makes Banners ascend by StartDate whatever the key order in the source.
    Banners.Sort((first, second) => {return first.StartDate.CompareTo(second.StartDate);});
  }
}
