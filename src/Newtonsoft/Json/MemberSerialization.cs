/*
 * Whether members are serialized unless excluded (OptOut) or only when marked (OptIn).
 */
namespace Newtonsoft.Json
{
  public enum MemberSerialization
  {
    OptOut,
    OptIn,
  }
}
