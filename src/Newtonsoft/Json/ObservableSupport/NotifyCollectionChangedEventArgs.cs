/*
 * Delegate type for CollectionChanged handlers, receiving the sender and change details.
 */
namespace Newtonsoft.Json.ObservableSupport
{
  public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
