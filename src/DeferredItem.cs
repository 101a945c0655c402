/*
 * Holds a deferred item's id, type_id string and item_type enum. The constructor reads both
 * strings from an AJSValue object and throws for an unknown item_type.
 */
using System;
using System.Collections.Generic;

public class DeferredItem {
	
	public enum StoredItemType { MapItem, Armor, Amulet, BuffedDragon };
	
	public int ItemId { get; private set; }
	public string TypeId { get; private set; }
	public StoredItemType ItemType { get; private set; }
	
	static Dictionary<string, int> TypeIdToSeenInMapWaves;
	
	/// <summary>
	/// Matching is exact and case-sensitive, so "Armor" or an empty string throws a generic
	/// Exception naming the value.
	/// </summary>
	public static StoredItemType ParseItemType(string _itemType) {
		switch (_itemType) {
			case "map_item":
				return StoredItemType.MapItem;
			case "armor":
				return StoredItemType.Armor;
			case "amulet":
				return StoredItemType.Amulet;
			case "buffed_dragon":
				return StoredItemType.BuffedDragon;
			default:
				throw new Exception("Invalid stored item's item_type: " + _itemType);
		}
	}
	
	public DeferredItem(int _itemId, AJSValue _object) {
		ItemId = _itemId;
		TypeId = _object["type_id"].AsString;
		ItemType = ParseItemType(_object["item_type"].AsString);
	}
	
}
