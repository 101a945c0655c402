/*
 * Whether null values are included in serialization or skipped.
 */
namespace Newtonsoft.Json
{
  public enum NullValueHandling
  {
    Include,
    Ignore,
  }
}
