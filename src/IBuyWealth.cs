/*
 * Purchase service; Buy takes a type id and an optional pricepoint, and OnFinished passes the
 * service back.
 */
using System;

public interface IBuyWealth : IServiceBase
{
    event Action<IBuyWealth> OnFinished;

    void Buy(string typeId, PricepointVO pricepoint = null);
}
