/*
 * Line number and position of a JSON source, with HasLineInfo telling whether they are available.
 */
namespace Newtonsoft.Json
{
  public interface IJsonLineInfo
  {
    bool HasLineInfo();

    int LineNumber { get; }

    int LinePosition { get; }
  }
}
