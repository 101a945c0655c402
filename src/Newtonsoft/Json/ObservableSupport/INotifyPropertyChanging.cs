/*
 * Contract for objects that raise PropertyChanging before a property value changes.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public interface INotifyPropertyChanging
  {
    event PropertyChangingEventHandler PropertyChanging;
  }
}
