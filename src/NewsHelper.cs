/*
 * Narrows the configured banners to the active ones: started and not expired at ITimeProvider
 * time, MinLevel at or below the player's level, and allowed by the definitions for that level
 * when tied to an event or pack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class NewsHelper : ServiceBase, INewsHelper {
	public bool HasNews {
		get { return GetActiveNews().Count > 0; }
	}

  public bool FirstOpened { get; set; }
  
  public List<NewsBannerDefinition> GetActiveNews() {
    var now = Use<ITimeProvider>().GetTime();
    var activeNews = Use<IDataCenter>().Definitions.News.Banners
      .Where(x => FilterNewsByTime(x, now)).Where(y => FilterNewsByLevel(y, Use<IDataCenter>().PlayerModel.Level)).ToList();
    return activeNews;
  }

  private bool FilterNewsByLevel(NewsBannerDefinition newsDefinition, int level) {
    return newsDefinition.MinLevel <= level;  
  }

  private bool FilterNewsByTime(NewsBannerDefinition n, double now) {
      // Both bounds are inclusive, so a banner counts as active at exactly its start and expiry
      // times.
      if (now < n.StartDate || now > n.ExpiresDate) {
        return false;//banner End
      } 

      // An event id takes precedence, and the pack check only runs when EventId is empty.
      if (!String.IsNullOrEmpty(n.EventId)) {
        return Use<IDataCenter>().Definitions.IsEventAllowed(n.EventId, Use<IDataCenter>().PlayerModel.Level);
      } else if (!String.IsNullOrEmpty(n.PackId)) {
        return Use<IDataCenter>().Definitions.IsPackAllowed(n.PackId, Use<IDataCenter>().PlayerModel.Level);
      }
      return true;
  }
}
