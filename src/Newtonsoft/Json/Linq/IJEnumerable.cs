/*
 * Sequence of JToken-derived items whose key indexer returns another token sequence, so lookups
 * can be chained.
 */
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.Json.Linq
{
  public interface IJEnumerable<T> : IEnumerable, IEnumerable<T> where T : JToken
  {
    IJEnumerable<JToken> this[object key] { get; }
  }
}
