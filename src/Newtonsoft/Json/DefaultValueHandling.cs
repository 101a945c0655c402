/*
 * Flags for default-valued members; IgnoreAndPopulate is Ignore and Populate combined (1 | 2 = 3).
 */
namespace Newtonsoft.Json
{
  [System.Flags]
  public enum DefaultValueHandling
  {
    Include = 0,
    Ignore = 1,
    Populate = 2,
    IgnoreAndPopulate = 3,
  }
}
