/*
 * Parses a hash of help request items into a lookup of Item records keyed by property name, with
 * one item per top-level property. The constructor hands null to the base and then parses each
 * entry. Required fields are filled directly, and optional ones get defaults: count per donor
 * falls back to the item's count, donor loss to 0, and the level window to 1 through int.MaxValue.
 * Whether a request is free depends on its paid-by quantity and resource.
 */
using System.Collections.Generic;

namespace Assets.Scripts.GameData.Definitions.GuildHelp
{
	public class HelpRequestItemDefinition : BaseDefinition
    {
		#region Private constants

        private const string ResourceTypeKey = "resource_type";
		private const string CountKey = "count";
	    private const string ResourceIdKey = "resource_id";
        private const string CountPerDonorKey = "count_per_donor";
        private const string DonorLoseKey = "donor_lose_per_donation";
        private const string MinimumLevelKey = "minimum_level_available";
        private const string MaximumLevelKey = "maximum_level_available";
        private const string CooldownKey = "cooldown";
		private const string CooldownSkipPriceKey = "cooldown_skip_price";
		private const string RequestPaidByResourceKey = "paidby";
		private const string RequestPaidByResourceQuantityKey = "paidby_quantity";

		#endregion

		/// <summary>
		/// Filled once by Parse, with each key equal to the matching Item.Id.
		/// </summary>
		internal readonly Dictionary<string, Item> Items = new Dictionary<string, Item>();

        public HelpRequestItemDefinition(string typeId, AJSValue hash, IDefGenerator defGenerator)
             : base(typeId, null, defGenerator)
        {
			Parse(hash);
		}

        private void Parse(AJSValue hash)
        {
            // Every top-level property is treated as an item and none are skipped.
            List<string> propsList = hash.GetPropertyNames();
            foreach (string name in propsList)
            {
                Item item = new Item();
                item.ResourceType = hash.GetProperty(name)[ResourceTypeKey].AsString;
                item.Count = hash.GetProperty(name)[CountKey].AsInt;
                // Without count_per_donor, one donor covers the whole count; for example, count 10
                // gives CountPerDonor 10.
                item.CountPerDonor = hash.GetProperty(name).HasProperty(CountPerDonorKey)
                                         ? hash.GetProperty(name)[CountPerDonorKey].AsInt
                                         : item.Count;
                item.DonorLosePerDonation = hash.GetProperty(name).HasProperty(DonorLoseKey)
                                         ? hash.GetProperty(name)[DonorLoseKey].AsInt
                                         : 0;
                item.MinimumLevelAvailable = hash.GetProperty(name).HasProperty(MinimumLevelKey)
                                         ? hash.GetProperty(name)[MinimumLevelKey].AsInt
                                         : 1;
                // With neither level key, an item is open at every level from 1 up to
                // int.MaxValue.
                item.MaximumLevelAvailable = hash.GetProperty(name).HasProperty(MaximumLevelKey)
                                         ? hash.GetProperty(name)[MaximumLevelKey].AsInt
                                         : int.MaxValue;
                // Cooldown, skip price, resource id and paidby_quantity are read with no
                // HasProperty guard, so every item hash is expected to carry them.
                item.CoolDown = hash.GetProperty(name)[CooldownKey].AsInt;
				item.CooldownSkipPrice = hash.GetProperty(name)[CooldownSkipPriceKey].AsInt;
                item.ResourceId = hash.GetProperty(name)[ResourceIdKey].AsString;

                item.RequestPaidByResourceQuantity = hash.GetProperty(name)[RequestPaidByResourceQuantityKey].AsInt;
                // The paidby resource is read only when the quantity is non-zero. A quantity of 0
                // leaves it null, which makes IsFreeRequest true.
                item.RequestPaidByResource = item.RequestPaidByResourceQuantity == 0 ? null : hash.GetProperty(name)[RequestPaidByResourceKey].AsString;
                
                item.Id = name;

                // Dictionary.Add throws on a repeated Id, and ids come from the property names of
                // one hash.
                Items.Add(item.Id,item);
			}
		}

        #region Local type

        internal class Item
        {
            internal string Id { get; set; }
            internal string ResourceId { get; set; }
            internal string ResourceType { get; set; }
            internal int Count { get; set; }
            internal int CountPerDonor { get; set; }
            internal int DonorLosePerDonation { get; set; }
            internal int MinimumLevelAvailable { get; set; }
            internal int MaximumLevelAvailable { get; set; }
            internal int MaximumDonationPerPerson { get; set; }
            /// <summary>
            /// True when the paying resource is null or its quantity is 0; as Parse fills them,
            /// both conditions hold together.
            /// </summary>
            internal bool IsFreeRequest { get { return RequestPaidByResource == null || RequestPaidByResourceQuantity == 0; } }
            internal string RequestPaidByResource { get; set; }
            internal int RequestPaidByResourceQuantity { get; set; }
            /// <summary>
            /// Stored as a double, although Parse assigns it from AsInt.
            /// </summary>
            internal double CoolDown { get; set; }
            internal int CooldownSkipPrice { get; set; }
        }

        #endregion

    }
    
}
