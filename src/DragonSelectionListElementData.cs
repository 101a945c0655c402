/*
 * Holds one selection list entry: dragon data, a price that defaults to 0, and a buy callback.
 */
using System;
using Scripts.Gui.Dialog.Wrappers;


public class DragonSelectionListElementData
{
    public DragonSelectionListElementData(IDragonElementData _dragonData, long _price = 0)
    {
        Price = _price;
        DragonData = _dragonData;
    }

    public IDragonElementData DragonData { get; private set; }

    public long Price { get; private set; }

    public Action OnBuyClick;
}
