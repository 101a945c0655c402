/*
 * Plain record of one announcement: an Id tagged as its state id, plus Autor, text and a numeric
 * time.
 */
namespace Guilds.Models {
  public class Announcement {
    [Attributes.StateId]
    public int Id  {
      get;
      set;
    }

    public UserId Autor {
      get;
      set;
    }

    public string Text {
      get;
      set;
    }

    public double Time {
      get;
      set;
    }
  }
}
