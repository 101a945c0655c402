/*
 * Tracks which amulet items sit in which slots of one armor, keeping a map from slot index to
 * forge item id. Items are looked up by that id in the data center's forge storage, and the map is
 * turned into slot lists, type lists, id lists and insert costs. Free slots need both this map and
 * the armor's own free slot ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal class AmuletSlotsController
{
  private IDataCenter _dataCenter;
  private ArmorModel mArmor;

  public AmuletSlotsController(ArmorModel armor, IDataCenter dataCenter)
  {
    this.mArmor = armor;
    int availableSlots = armor.AvailableSlots;
    this.AvailableSlots = availableSlots;
    // The capacity is only an initial size; keys are slot indices and values are forge item ids.
    this.Amulets = new Dictionary<int, int>(availableSlots);
    this._dataCenter = dataCenter;
  }

  public int AvailableSlots { get; private set; }

  public Dictionary<int, int> Amulets { get; private set; }

  public AmuletModel GetAmulet(int slot)
  {
    if (this.Amulets.ContainsKey(slot))
      return this._dataCenter.ForgeStorage.Items[this.Amulets[slot]] as AmuletModel;
    return null;
  }

  public void Add(int slot, int itemId, bool userSelected)
  {
    // Assigning through the indexer replaces any item already held in that slot.
    this.Amulets[slot] = itemId;
  }

  public void Remove(int slot)
  {
    if (!this.Amulets.ContainsKey(slot))
      return;
    this.Amulets.Remove(slot);
  }

  public IEnumerable<int> GetFreeSlots()
  {
    IEnumerable<int> armorFreeSlots = this.mArmor.GetFreeSlotIds();
    // A slot is yielded only if this map leaves it empty and the armor lists it as free. With 3
    // slots, armor free ids {0, 2} and slot 0 filled here, only 2 comes out.
    for (int i = 0; i < this.AvailableSlots; ++i)
    {
      if (!this.Amulets.ContainsKey(i) && armorFreeSlots.Contains<int>(i))
        yield return i;
    }
  }

  public void SaveAmulets(int armorId, bool forReals)
  {
    foreach (KeyValuePair<int, int> amulet in this.Amulets)
      SharedLogicCommands.InsertAmulet(armorId, this.GetAmulet(amulet.Key).ItemId, amulet.Key, forReals);
  }

  public List<string> GetAmulestDefTypes()
  {
    return this.Amulets.Select<KeyValuePair<int, int>, string>(slot => this.GetAmulet(slot.Key).TypeId).ToList<string>();
  }

  public Dictionary<int, string> GetAmuletSlots()
  {
    IEnumerable<AmuletModel> amulets = this._dataCenter.ForgeStorage.Items.Values.OfType<AmuletModel>();
    // Each slot is matched against every amulet in storage by item id, so a slot whose id matches
    // no amulet is left out.
    return (from pair in this.Amulets
            from am in amulets
            where am.ItemId == pair.Value
            orderby pair.Key
            select new { Slot = pair.Key, TypeId = am.Definition.TypeId }).ToDictionary(x => x.Slot, x => x.TypeId);
  }

  public List<int> GetAmulestIds()
  {
    return this.Amulets.Select<KeyValuePair<int, int>, int>(slot => this.GetAmulet(slot.Key).ItemId).ToList<int>();
  }

  public GameCurrency GetAmuletsInsertGameMoneyCost()
  {
    // Adds each amulet's insert Cost and Resources to a running total that starts from an empty
    // GameCurrency.
    return this.Amulets.Select<KeyValuePair<int, int>, CostDefinition>(amulet => this.GetAmulet(amulet.Key).Definition.InsertCost).Aggregate<CostDefinition, GameCurrency>(new GameCurrency(), (current, cd) => current + (cd.Cost + cd.Resources));
  }

  public int GetAmuletsInsertRealsCost()
  {
    // Returns -1 when no slot is filled; otherwise it returns the sum of the reals balance cost
    // computed for each amulet's insert cost.
    if (this.Amulets.Count == 0)
      return -1;
    IEnumerable<AmuletDefinition> amuletDefinitions = this.Amulets.Select<KeyValuePair<int, int>, AmuletDefinition>(pair => this.GetAmulet(pair.Key).Definition);
    int totalRealsCost = 0;
    foreach (AmuletDefinition amuletDefinition in amuletDefinitions)
    {
      int balanceRealsCost = SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(amuletDefinition.InsertCost);
      totalRealsCost += balanceRealsCost;
    }
    return totalRealsCost;
  }

  public int CountAmuletsOfDef(ObjectDefinition def)
  {
    AmuletDefinition aDef = def as AmuletDefinition;
    // Counts the filled slots whose amulet has the same TypeId as def; if two of three slots
    // match, the result is 2.
    return this.Amulets.Aggregate<KeyValuePair<int, int>, int>(0, (acc, amulet) => acc + (aDef.TypeId == this.GetAmulet(amulet.Key).Definition.TypeId ? 1 : 0));
  }

}
