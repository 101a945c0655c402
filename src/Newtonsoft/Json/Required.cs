/*
 * Member presence rules: default, present but possibly null, or always present and non-null.
 */
namespace Newtonsoft.Json
{
  public enum Required
  {
    Default,
    AllowNull,
    Always,
  }
}
