/*
 * Delegate type for PropertyChanging handlers, receiving the sender and property details.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
