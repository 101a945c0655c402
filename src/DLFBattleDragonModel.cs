/*
 * Holds one dragon's state in a battle: level, rang, hit points, armor and selected skills keyed
 * by skill id string. Parse builds it from a JSON value in steps: it deserializes the fields,
 * attaches the dragon definition named by "dragon_definition_id", decodes a base64 name, fills
 * armor slots, then fills defaults for missing fields. SetupEvents registers the object with the
 * context event dispatcher for its battle path and the selected_skill_ids sub-path.
 * HandleContextEvent then updates cur_hp or a skill cooldown and raises the matching event.
 * UnSetupEvents removes both handlers, building the paths from the id field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

public class DLFBattleDragonModel : AContextEventHandler
{
    public DragonDefinition mDragonDef;
    public int level;
    public int rang;
    public int cur_hp;
    public int max_hp;
    public int killed_dragons;
    public string id;
    public string type;
    public string Dragonname;
    public DLFBattleArmor armor;
    /// <summary>
    /// Keyed by skill id as a string; HandleContextEvent looks entries up by a path segment, while
    /// MaxSkillDamage maps each value's int id back to the skills definitions.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, SelectedBattleSkill> selected_skill_ids = new System.Collections.Generic.Dictionary<string, SelectedBattleSkill>();

    /// <summary>
    /// No container is set here; SetupEvents assigns one before any handler is registered.
    /// </summary>
    public DLFBattleDragonModel() : base(null) { }

    /// <summary>
    /// Registers only the dragon's own path, unlike SetupEvents, which also adds the
    /// selected_skill_ids path.
    /// </summary>
    public DLFBattleDragonModel(string id, string battleId, DragonDefinition definition, IServiceContainer container) : base(container)
    {
        mDragonDef = definition;
        Use<IContextEventDispatcher>().AddHandler
            ("player.battles." + battleId + ".dragons." + id, this, true);

    }

    public DLFBattleDragonModel(DragonDefinition definition) : base(null)
    {
        mDragonDef = definition;
    }

    public bool HasArmor { get { return armor != null; } }

    /// <summary>
    /// Container is assigned first because Use resolves the dispatcher through it; the last
    /// AddHandler argument is true for the dragon path and false for the skills path.
    /// </summary>
    public void SetupEvents(string id, string battleId, IServiceContainer container)
    {
        Container = container;
        Use<IContextEventDispatcher>().AddHandler("player.battles." + battleId + ".dragons." + id, this, true);
        Use<IContextEventDispatcher>().AddHandler("player.battles." + battleId + ".dragons." + id + ".selected_skill_ids", this, false);
    }

    /// <summary>
    /// Paths are built from the id field, so id must equal the id that was passed to SetupEvents or
    /// the handlers stay registered.
    /// </summary>
    public void UnSetupEvents(string _battleId)
    {
        Use<IContextEventDispatcher>().RemoveHandler("player.battles." + _battleId + ".dragons." + id, this);
        Use<IContextEventDispatcher>().RemoveHandler("player.battles." + _battleId + ".dragons." + id + ".selected_skill_ids", this);
    }

    public int CurHP
    {
        set
        {
            cur_hp = value;
        }
        get
        {
            return cur_hp;
        }
    }

    /// <summary>
    /// Returns the highest Power among the selected skills, looked up in DLFSkillsDefinition by id;
    /// for powers 10, 25, 25 it returns 25. It starts from the first value, so an empty dictionary
    /// throws, and an id missing from Skills throws a key lookup error.
    /// </summary>
    public int MaxSkillDamage
    {
        get
        {
            SelectedBattleSkill maxDamageSkill = selected_skill_ids.Values.ToList()[0];
            foreach (SelectedBattleSkill skill in selected_skill_ids.Values)
            {
                if (Locator.Def.DLFSkillsDefinition.Skills[skill.id.ToString()].Power >= Locator.Def.DLFSkillsDefinition.Skills[maxDamageSkill.id.ToString()].Power)
                {
                    maxDamageSkill = skill;
                }
            }

            return Locator.Def.DLFSkillsDefinition.Skills[maxDamageSkill.id.ToString()].Power;
        }
    }

    public Rarity Rarity { get { return mDragonDef.Rarity; } }

    public class SelectedBattleSkill
    {
        public int id;
        public int coolDown;

        public SelectedBattleSkill(int _skillId, int _coolDown)
        {
            id = _skillId;
            coolDown = _coolDown;
        }

        public SelectedBattleSkill()
        {
        }
    }

    public class DLFBattleArmor
    {
        public string type_id;
        public int level ;
        public DLFBattleArmor(string _type_id, int _level = 1)
        {
            type_id = _type_id;
            level = _level;
        }

        public DLFBattleArmor()
        {
        }
        [JsonIgnore]
        public Dictionary<int, ArmorModel.InsertedAmulet> Slots { get; set; }
    }

    public override string ToString()
    {
        return "Level " + level + " Rang " + rang + " CurHp " + cur_hp;
    }

    public static DLFBattleDragonModel Parse(string dragonID, AJSValue value)
    {

        var defId = value["dragon_definition_id"].AsString;

        var modelDef = Locator.Def.GetDefinition<DragonDefinition>(defId);

        // Deserialization runs first, then mDragonDef is overwritten with the definition looked up
        // by id.
        DLFBattleDragonModel dragonModel = Utils.JsonUtils.Deserialize<DLFBattleDragonModel>(value);
        dragonModel.mDragonDef = modelDef;

        if (value.HasProperty("name"))
        {
            var nameData = value["name"].AsString;
            // The name is base64 of UTF-8 bytes; a value that is not valid base64 makes
            // FromBase64String throw FormatException.
            byte[] nameByte = System.Convert.FromBase64String(nameData);
            dragonModel.Dragonname = System.Text.Encoding.UTF8.GetString(nameByte);
        }

        if (value.HasProperty("armor"))
        {
            // Uses the armor object that deserialization created from "armor"; Slots is
            // JsonIgnore, so it is built here from the raw JSON.
            dragonModel.armor.Slots = new Dictionary<int, ArmorModel.InsertedAmulet>();
            if (value["armor"].HasProperty("slots"))
            {
                var props = value["armor"]["slots"].GetPropertyNames();
                foreach (var prop in props)
                {
                    // Slot keys are the property names parsed as ints, for example "0" gives slot
                    // 0; a non-numeric name makes int.Parse throw.
                    dragonModel.armor.Slots.Add(int.Parse(prop), new ArmorModel.InsertedAmulet(value["armor"]["slots"][prop]));
                }
            }

            // A missing armor level becomes 1.
            if (value["armor"].HasProperty("level"))
                dragonModel.armor.level = value["armor"]["level"].AsInt;
            else
                dragonModel.armor.level = 1;
        }

        // Runs after all fields are set, so defaults replace only fields absent from the JSON; its
        // result is ignored.
        BattleDragonValidator.ValidateData(dragonModel, value);
        return dragonModel;
    }
    
    /// <summary>
    /// Expects an id shaped like "prefix$number" and parses the part after the first '$'; "d$42"
    /// gives 42, while an id without '$' throws an index error.
    /// </summary>
    public int GetModelId()
    {
        string[] split = id.Split('$');
        string result = split[1];
        return int.Parse(result);
    }

    private class BattleDragonValidator
    {
        private static int DEFAULT_RANG_VALUE = 0;
        private static int DEFAULT_CUR_HP_VALUE = 0;
        private static int DEFAULT_MAX_HP_VALUE = 100;
        private static int DEFAULT_KILLED_VALUE = 100;
        private static string DEFAULT_DEF_ID_VALUE = "0";
        private static int DEFAULT_LEVEL_VALUE = 3;

        public static bool ValidateData(DLFBattleDragonModel battleDragonModel, AJSValue battleDragonJson)
        {
            if (!battleDragonJson.HasProperty("dragon_definition_id"))
                battleDragonModel.type = DEFAULT_DEF_ID_VALUE;
            if (!battleDragonJson.HasProperty("rang"))
                battleDragonModel.rang = DEFAULT_RANG_VALUE;
            if (!battleDragonJson.HasProperty("cur_hp"))
                battleDragonModel.cur_hp = DEFAULT_CUR_HP_VALUE;
            if (!battleDragonJson.HasProperty("max_hp"))
                battleDragonModel.max_hp = DEFAULT_MAX_HP_VALUE;
            if (!battleDragonJson.HasProperty("killed_dragons"))
                battleDragonModel.killed_dragons = DEFAULT_KILLED_VALUE;
            if (!battleDragonJson.HasProperty("name"))
                battleDragonModel.Dragonname = "DRAGON";
            if (!battleDragonJson.HasProperty("level"))
                battleDragonModel.level = DEFAULT_LEVEL_VALUE;

            return true;
        }
    }

    #region events

    public event Action OnDragonHealthChanged;
    public event Action OnDragonSkillsCooldownChanged;

    /// <summary>
    /// Six segments match player.battles.{battle}.dragons.{id}.cur_hp and update hit points; eight
    /// segments match player.battles.{battle}.dragons.{id}.selected_skill_ids.{skillId}.coolDown
    /// and update that skill's cooldown.
    /// </summary>
    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName.Length == 6)
        {
            if (splitPropertyName[5] == "cur_hp")
            {
                cur_hp = propertyValue.AsInt;

                if (OnDragonHealthChanged != null)
                    OnDragonHealthChanged();
            }
        } else if (splitPropertyName.Length == 8)
        {
            if (splitPropertyName[5] == "selected_skill_ids" && splitPropertyName[7] == "coolDown")
            {
                // Unknown skill ids are skipped, yet the cooldown event below still fires.
                if(selected_skill_ids.ContainsKey(splitPropertyName[6]))
                    selected_skill_ids[splitPropertyName[6]].coolDown = propertyValue.AsInt;

                if (OnDragonSkillsCooldownChanged != null)
                    OnDragonSkillsCooldownChanged();
            }
        }
    }
    #endregion
}
