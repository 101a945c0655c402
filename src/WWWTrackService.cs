/*
 * News item kinds and the labels a market entry can carry.
 */
using UnityEngine;

public enum NewsType {
    Text,
    Event,
    Pack
}

public enum MarketLabelType
{
    New,
    Limited,
    Popular,
    Sale,
    BestDeal,
    GreatDeal
}
