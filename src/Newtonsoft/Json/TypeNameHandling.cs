/*
 * Flags for emitting type names; All is Objects | Arrays (3), so Auto (4) is not included.
 */
namespace Newtonsoft.Json
{
  [System.Flags]
  public enum TypeNameHandling
  {
    None = 0,
    Objects = 1,
    Arrays = 2,
    Auto = 4,
    All = 3,
  }
}
