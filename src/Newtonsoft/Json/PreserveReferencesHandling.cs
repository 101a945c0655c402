/*
 * Flags for reference preservation; All is Objects and Arrays combined (1 | 2 = 3).
 */
namespace Newtonsoft.Json
{
  [System.Flags]
  public enum PreserveReferencesHandling
  {
    None = 0,
    Objects = 1,
    Arrays = 2,
    All = 3,
  }
}
