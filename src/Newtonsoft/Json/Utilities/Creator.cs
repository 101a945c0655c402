/*
 * Delegate that produces a new T with no arguments.
 */
namespace Newtonsoft.Json.Utilities
{
  internal delegate T Creator<T>();
}
