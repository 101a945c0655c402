/*
 * Kinds of change reported by collection change notifications: add, remove, replace, move, reset.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public enum NotifyCollectionChangedAction
  {
    Add,
    Remove,
    Replace,
    Move,
    Reset,
  }
}
