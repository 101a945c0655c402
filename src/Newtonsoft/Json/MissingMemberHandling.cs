/*
 * Whether JSON members with no matching target member are skipped or raise an error.
 */
namespace Newtonsoft.Json
{
  public enum MissingMemberHandling
  {
    Ignore,
    Error,
  }
}
