/*
 * Ad model store keyed by string in Items, with separate lists for real, energy, free and market
 * ads. Events report additions, removals, updates and general model changes, and IClearable adds
 * Clear.
 */
using System;
using System.Collections.Generic;

public interface IAdsModel : IDataCenterModel, IClearable
{
    event Action ModelChanged;

    event Action<AdModel> ItemAdded;

    event Action<AdModel> ItemRemoved;

    event Action<AdModel> ItemUpdated;

    Dictionary<string, AdModel> Items { get; }

    List<AdModel> RealAds { get; }

    List<AdModel> EnergyAds { get; }

    List<AdModel> FreeAds { get; }

    List<AdModel> MarketAds { get; }
}
