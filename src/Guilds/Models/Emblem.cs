/*
 * Describes a guild emblem as three colored icons (symbol, shield and background), each an icon
 * name and a Unity color. Static factories build emblems in three ways: random colors from a fixed
 * palette, defaults from guild option definitions, or a copy of another emblem.
 */
using UnityEngine;
using Guilds.Parsing;

namespace Guilds.Models {
  public class Emblem : INotifyingEntity {
    public Emblem () {
      Symbol = new ColoredIcon ();
      Shield = new ColoredIcon ();
      Background = new ColoredIcon ();
    }

    public ColoredIcon Symbol  {
      get;
      set;
    }

    public ColoredIcon Shield  {
      get;
      set;
    }

    public ColoredIcon Background  {
      get;
      set;
    }

    static readonly Color[] AvailableColors = {
      Color.cyan,
      Color.green,
      Color.yellow,
      Color.red,
      Color.magenta,
      Color.blue
    };

    static Color GetRandomColor () {
      // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
      // Length-1 and any palette color can come out.
      return AvailableColors [Random.Range (0, AvailableColors.Length)];
    }

    static string GetRandomIcon () {
      return "icon_xp";
    }

    /// <summary>
    /// Each icon gets its own color pick, so colors may repeat or differ; the icon name is always
    /// the value GetRandomIcon returns.
    /// </summary>
    public static Emblem CreateRandom () {
      return new Emblem {
        Background = new ColoredIcon {
          Color = GetRandomColor (),
          Icon = GetRandomIcon ()
        },
        Shield = new ColoredIcon {
          Color = GetRandomColor (),
          Icon = GetRandomIcon ()
        },
        Symbol = new ColoredIcon {
          Color = GetRandomColor (),
          Icon = GetRandomIcon ()
        }
      };
    }

    public static Emblem CreateDefaultEmblem (GuildOptionsDefinition def) {
      // These nested initializers set properties on the ColoredIcon objects the constructor
      // already made, so each call still yields fresh icon objects.
      return new Emblem {
        Background = {
          Icon = def.EmblemDefaultBackground,
          Color = def.EmblemDefaultBackgroundColor
        },
        Shield = {
          Icon = def.EmblemDefaultShield,
          Color = def.EmblemDefaultShieldColor
        },
        Symbol = {
          Icon = def.EmblemDefaultSymbol,
          Color = def.EmblemDefaultSymbolColor
        }
      };
    }

    public static Emblem Copy (Emblem emblem) {
      // Only values are taken from the source, not its icon objects, so later edits to the copy
      // leave the original as it was; a null source or a null icon throws.
      return new Emblem {
        Background = {
          Icon = emblem.Background.Icon,
          Color = emblem.Background.Color
        },
        Shield = {
          Icon = emblem.Shield.Icon,
          Color = emblem.Shield.Color
        },
        Symbol = {
          Icon = emblem.Symbol.Icon,
          Color = emblem.Symbol.Color
        }
      };
    }

    public class ColoredIcon : INotifyingEntity {
      public string Icon {
        get;
        set;
      }

      public Color Color {
        get;
        set;
      }
    }
  }
}
