/*
 * Modes for how a DateTime's kind is handled: local, UTC, unspecified, or round-tripped.
 */
namespace Newtonsoft.Json.Converters
{
  public enum JsonDateTimeSerializationMode
  {
    Local,
    Utc,
    Unspecified,
    RoundtripKind,
  }
}
