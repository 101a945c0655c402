/*
 * What serialization does on a reference loop: throw, skip it, or serialize it.
 */
namespace Newtonsoft.Json
{
  public enum ReferenceLoopHandling
  {
    Error,
    Ignore,
    Serialize,
  }
}
