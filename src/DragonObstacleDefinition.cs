/*
 * Describes a map obstacle cleared by dragons. It reads the clean_dragons.dragons list into
 * DragonFilter definitions, plus an optional reward. Each filter narrows which dragons qualify by
 * element, level or an explicit list of type ids, and can carry a substitution view, icon and
 * cost. Filters and the reward are built through the shared definition generator, and callers
 * reach the filters by list, count or index.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class DragonObstacleDefinition : MapObjectDefinition
{
	/// <summary>
	/// Only Parse fills this list. NeedDragons returns this same instance, so changes made through
	/// it show up in the count and the indexer.
	/// </summary>
	private readonly List<DragonFilter> _filters = new List<DragonFilter>();

    public DragonObstacleDefinition(String typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    public List<DragonFilter> NeedDragons
    {
        get { return _filters; }
    }

    public int NeedDragonsCount
    {
        get
        {
            return _filters.Count;
        }
    }

	/// <summary>
	/// Indexes straight into the filter list, so an index outside 0..NeedDragonsCount-1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public DragonFilter this[int index]
	{
		get
		{
			return _filters[index];
		}
	}

    public RewardDefinition Reward { get; private set; }

    private void Parse(AJSValue hash)
    {
        // Rewards are read only inside this branch, so an obstacle without clean_dragons.dragons
        // gets no Reward either.
        if (hash.HasProperty("clean_dragons"))
        {
            AJSValue dragonSet = hash.GetProperty("clean_dragons");

            if (dragonSet == null)
            {
                return;
            }

            dragonSet = dragonSet.GetProperty("dragons");

            if (dragonSet == null)
            {
                return;
            }

            if (hash.HasProperty("rewards"))
            {
                // Built with a null type id, so the generator receives only the rewards hash.
                Reward = _defGenerator.GenerateDefinition<RewardDefinition>(null, hash.GetProperty("rewards"));
            }

            foreach (AJSValue value in dragonSet.ToList())
            {
                DragonFilter filter = _defGenerator.GenerateDefinition<DragonFilter>(null, value);
                
                // A filter the generator returns as null is dropped, so NeedDragonsCount counts
                // only the filters that were built.
                if (filter != null)
                {
                    _filters.Add(filter);
                }
            }
        }
    }

    

    #region Local types

    /// <summary>
    /// Describes one dragon requirement; any field absent from its hash stays null.
    /// </summary>
    public class DragonFilter : BaseDefinition
    {
        public DragonFilter(String typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
        {
            Parse(hash);
        }

        public String Description { get; private set; }
        public int? Elements { get; private set; }
        public String[] DragonIds { get; private set; }
        public int? Level { get; private set; }
        public String SubstitutionPrefab { get; private set; }
        public String SubstitutionIcon { get; private set; }
        public CostDefinition SubstitutionCost { get; private set; }

        private void Parse(AJSValue hash)
        {
            Elements = ConvertToNullable<int>(hash["elems"]);
            Level = ConvertToNullable<int>(hash["level"]);

            if (hash.HasProperty("description"))
            {
                // The description is stored exactly as configured.
                Description = hash["description"].AsString;
            }

            if (hash.HasProperty("substitution_icon"))
            {
                SubstitutionIcon = hash["substitution_icon"].AsString;
            }

            if (hash.HasProperty("substitution_view"))
            {
                SubstitutionPrefab = hash["substitution_view"].AsString;
            }

            if (hash.HasProperty("dragon_type_id"))
            {
                List<String> dragonIds = new List<string>();

                // Each entry of the dragon_type_id list becomes one string in DragonIds; without
                // the key, DragonIds stays null.
                foreach (var dragonTypeId in hash.GetProperty("dragon_type_id").ToList())
                {
                    dragonIds.Add(dragonTypeId.AsString);
                }

                DragonIds = dragonIds.ToArray();
            }

            // SubstitutionCost is built only when the property exists and its value is non-null.
            if (hash.HasProperty("substitution_cost"))
            {
                AJSValue substitutionCostHash = hash.GetProperty("substitution_cost");
                if (substitutionCostHash != null)
                {
                    SubstitutionCost = _defGenerator.GenerateDefinition<CostDefinition>(null, substitutionCostHash);
                }
            }
        }

       
    }

    #endregion

}
