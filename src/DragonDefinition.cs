/*
 * Extends ObjectDefinition with dragon data read from the same hash. That data is an element
 * bitmask and its set-bit count, evolution times, a rate list, egg and name icons, rarity,
 * breedability, essences, default skills, fight and armor flags, and a battle prefab. The base
 * class parses its shared fields in the base constructor first. This class then stores the service
 * container before running its own Parse. The container is used only by InfoType, on each read, to
 * ask the data center whether this dragon is a random egg. Rarity also selects the background and
 * pattern sprite names.
 */
using Assets.Scripts.GameData.Definitions;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.Dialog;

public class DragonDefinition : ObjectDefinition, IRarity
{
    public int ElementTypes { get; private set; }
    public string DragonDefinitonName { get; set; }
    public string DragonPrefabName { get; set; }
    List<int> _defaultRate;
    public List<int> DefaultRate
    {
        get { return this._defaultRate; }
        private set { this._defaultRate = value; }
    }

    public string IconEggId { get; private set; }
    public string IconNameId { get; private set; }

    public Rarity Rarity { get; private set; }

    IServiceContainer _container;

    public bool Breedable { get; private set; }
    public bool CanFight { get; private set; }
    public bool HasArmorModel { get; private set; }
    /// <summary>
    /// Filled only by Parse, and Essences returns this same instance, not a copy.
    /// </summary>
    readonly Dictionary<string, int> _esscences = new Dictionary<string, int>();

    public DragonDefinition(string typeId, AJSValue hash, IDefGenerator generator, IServiceContainer container)
        : base(typeId, hash, generator)
    {
        this._container = container;
        Parse(hash);
    }

    public int ElementCount { get; private set; }
    List<int> _evolutionTime;
    public List<int> EvolutionTime
    {
        get { return this._evolutionTime; }
        private set { this._evolutionTime = value; }
    }

    List<int> _defaultSkills;
    public List<int> DefaultSkills
    {
        get { return this._defaultSkills; }
        private set { this._defaultSkills = value; }
    }

    /// <summary>
    /// Evaluated on every access, and the IDataCenter is resolved from the container each time.
    /// </summary>
    public override InfoType InfoType
    {
        get
        {
            if (_container.Use<IDataCenter>().Definitions.IsRandomEgg(this))
            {
                return InfoType.RandomEgg;
            }
            return InfoType.Dragon;
        }
    }

    public Dictionary<string, int> Essences
    {
        get { return _esscences; }
    }

    /// <summary>
    /// Rewards use the name icon instead of the base IconId, so this is null when "icon_name" is
    /// absent.
    /// </summary>
    public override string RewardIconKey
    {
        get { return IconNameId; }
    }

    void Parse(AJSValue hash)
    {
        if (hash.HasProperty("evolution_time"))
        {
            EvolutionTime = new List<int>();
            var nodeList = hash["evolution_time"].ToList();
            foreach (AJSValue value in nodeList)
            {
                // Null list items are skipped, so EvolutionTime can be shorter than the JSON
                // array; it stays null when the key is absent.
                if (value != null)
                    EvolutionTime.Add(value.AsInt);
            }
        }

        if (hash.HasProperty("element_types"))
        {
            // ElementCount is computed only here, so without "element_types" both ElementTypes and
            // ElementCount stay 0.
            ElementTypes = hash["element_types"].AsInt;
            this.GetElementCount();
        }
        if (hash.HasProperty("rate"))
        {
            _defaultRate = ConvertToIntList(hash["rate"].ToList());
        }
        if (hash.HasProperty("icon_egg"))
            IconEggId = hash["icon_egg"].AsString;
        if (hash.HasProperty("icon_name"))
            IconNameId = hash["icon_name"].AsString;

        // "rarity" is read unconditionally, unlike the optional keys around it.
        Rarity = RarityTools.FromString(hash["rarity"].AsString);

        if (hash.HasProperty("selection"))
        {
            AJSValue sel = hash["selection"];
            // Breedable is true only when "selection" has at least one property; an empty object
            // or a missing key leaves it false.
            Breedable = sel.GetPropertyNames().Any();
        }

        if (hash.HasProperty("essences"))
        {
            var essNode = hash["essences"];
            foreach (var essence in essNode.GetPropertyNames())
            {
                // Add throws if the same essence name appears twice.
                _esscences.Add(essence, essNode[essence].AsInt);
            }
        }

        if (hash.HasProperty("default_skill_id"))
            _defaultSkills = ConvertToIntList(hash["default_skill_id"].ToList());

        // CanFight is set to false explicitly before the optional read, while HasArmorModel relies
        // on the default false.
        CanFight = false;

        if (hash.HasProperty("can_fight"))
        {
            CanFight = hash["can_fight"].AsBool;
        }

        if (hash.HasProperty("can_wear_armor"))
        {
            HasArmorModel = hash["can_wear_armor"].AsBool;
        }

        if (hash.HasProperty("battle_model_prefab"))
        {
            DragonPrefabName = hash["battle_model_prefab"].AsString;
        }
    }

    public string RareBackgroundSpriteName
    {
        get
        {
            // Unique and Rare each get their own sprite, and every other rarity uses the small
            // one; the pattern property below follows the same split.
            return Rarity == Rarity.Unique ? "bg_item_unique" : (Rarity == Rarity.Rare ? "bg_item_rare" : "bg_item_small");
        }
    }

    public string RarePatternSpriteName
    {
        get
        {
            return Rarity == Rarity.Unique ? "bg_item_pattern_unique" : (Rarity == Rarity.Rare ? "bg_item_pattern_rare" : "bg_item_pattern");
        }
    }

    /// <summary>
    /// Counts set bits by adding the low bit and shifting right until the mask reaches 0. For
    /// example, ElementTypes 11 (binary 1011) gives 3, and a negative mask skips the loop and gives
    /// 0.
    /// </summary>
    void GetElementCount()
    {
        int mask = ElementTypes;
        int elementCounter = 0;
        for (; mask > 0; mask = mask >> 1)
        {
            elementCounter += mask & 1;
        }
        ElementCount = elementCounter;
    }

    /// <summary>
    /// A filterMask of 0 matches every dragon; otherwise any shared bit matches. For example,
    /// ElementTypes 5 (binary 101) matches filter 4 but not filter 2.
    /// </summary>
    public bool BelongsToElementTypes(int filterMask)
    {
        if (filterMask == 0 || ((ElementTypes & filterMask) != 0))
            return true;

        return false;
    }

}
