/*
 * Holds token-related config records built from AJSValue objects or from explicit values: bonuses,
 * conditions, dragon groups, tokens that refer to conditions, bonuses and a dragon group by id, a
 * versioned token dictionary, and perk-to-bonus mappings. The Parse methods read required keys
 * directly and optional keys only when present, so a missing optional key leaves the default
 * (null, 0 or false) or, where noted, an empty value.
 */
using UnityEngine;
using System.Collections.Generic;

public class TokenBonusDefinition : BaseDefinition {
	private const string FORCE_PROPERTY = "force";
	private const string TYPE_PROPERTY = "type";
	private const string DESCRIPTION_PROPERTY = "description";
  private const string SHORT_DESCRIPTION_PROPERTY = "short_description";
  private const string ICON = "icon";
  private const string SHORT_DESCRIPTION_LEFT_PANEL_PROPERTY = "short_left_panel_description";
  private const string IS_COLLAPSIBLE = "is_collapsible";

	public TokenBonusDefinition() {
	}

  public TokenBonusDefinition(string type, int force, string description, string short_description, string icon, string short_left_panel_description, bool is_collapsible) {
    this.type = type;
		this.force = force;		
		this.description = description;
		this.short_description = short_description;
		this.icon = icon;
		this.short_left_panel_description = short_left_panel_description;
		this.is_collapsible = is_collapsible;
	}

	/// <summary>
	/// Every key is optional here, so an empty object yields a bonus with null strings, force 0 and
	/// is_collapsible false.
	/// </summary>
	public TokenBonusDefinition(AJSValue hash) {
		Parse(hash);
	}

	public string type { get; private set;}
	public int force {get; private set;}
	public string description {get; private set;}
  public string short_description { get; private set; }
  public string icon { get; private set; }
  public string short_left_panel_description { get; private set; }
	public bool is_collapsible { get; private set;}
	protected void Parse(AJSValue hash) {
		if(hash.HasProperty(FORCE_PROPERTY)) {
			force = hash[FORCE_PROPERTY].AsInt;
		}

		if(hash.HasProperty(TYPE_PROPERTY)) {
			type = hash[TYPE_PROPERTY].AsString;
		}		

		if(hash.HasProperty(DESCRIPTION_PROPERTY)) {
			description = hash[DESCRIPTION_PROPERTY].AsString;
		}

		if(hash.HasProperty(SHORT_DESCRIPTION_PROPERTY)) {
			short_description = hash[SHORT_DESCRIPTION_PROPERTY].AsString;
    }

    if (hash.HasProperty(ICON)) {
      icon = hash[ICON].AsString;
    }

    if (hash.HasProperty(SHORT_DESCRIPTION_LEFT_PANEL_PROPERTY)) {
      short_left_panel_description = hash[SHORT_DESCRIPTION_LEFT_PANEL_PROPERTY].AsString;
		}
		
		if(hash.HasProperty(IS_COLLAPSIBLE)) {
			is_collapsible = hash[IS_COLLAPSIBLE].AsBool;
		}
	}
}

public class TokenConditionTypes   {

	public static string MapItem = "map_item";
	public static string MinCount = "min_count";
	public static string MinLevel = "min_level";
	public static string HasArmor = "has_armor";
	public static string MinPvpRank = "min_pvp_rank";
}

public class TokenConditionDefinition : BaseDefinition {
	private const string CONDITION_TYPE = "type";
	private const string COUNT = "count";
	private const string TARGET_ID = "targetID";
    
  public TokenConditionDefinition() {
	}

	public TokenConditionDefinition(string type, int count, string targetID) {
    this.type = type;
		this.count = count;		
		this.targetID = targetID;
	}

	public TokenConditionDefinition(AJSValue hash) {
		Parse(hash);
	}

	public string type { get; private set;}
	public int count {get; private set;}
	public string targetID {get; private set;}

	protected void Parse(AJSValue hash) {
		// Type and count are read without a presence check, unlike targetID.
		type = hash[CONDITION_TYPE].AsString;
			count = hash[COUNT].AsInt;
    if (hash.HasProperty(TARGET_ID)) {
			targetID = hash[TARGET_ID].AsString;
    } else {
      // A missing targetID becomes an empty string, never null.
      targetID = string.Empty;
    }
	}	
}

public class DragonGroupDefinition  : BaseDefinition {

  private const string DRAGONS_ID_PROPERTY = "dragonsID";
  
  /// <summary>
  /// This form starts with an empty list, while the AJSValue form leaves dragonsID null when the
  /// key is missing or ToList returns null.
  /// </summary>
  public DragonGroupDefinition() {
    dragonsID = new List<string>();
  }

  public DragonGroupDefinition(AJSValue hash) {
    Parse(hash);
  }

  public List<string> dragonsID { get; private set; }

		protected void Parse(AJSValue hash) {		
    if (hash.HasProperty(DRAGONS_ID_PROPERTY)) {
      var dragons = hash[DRAGONS_ID_PROPERTY].ToList();
      if (dragons != null) {
        dragonsID = new List<string>();
        foreach (var d in dragons) {
          dragonsID.Add(d.AsString);
        }
      }
		}
    
	}
}

public class TokenDefinition : BaseDefinition {

	private const string CONDITIONS_ID_PROPERTY = "conditionsID";
  private const string BONUSES_ID_PROPERTY = "bonusesID";
  private const string DRAGON_GROUP_ID_PROPERTY = "dragonGroupID";
	private const string DESCRIPTION_PROPERTY = "description";		
  private const string SORT_INDEX_PROPERTY = "sort_index";		
  private const string HIDDEN_PROPERTY = "hidden";
  private const string VERSION_PROPERTY = "version";

	public TokenDefinition() {
	}

  /// <summary>
  /// Lists start empty, so this form never exposes null lists; sortIndex and version stay 0.
  /// </summary>
  public TokenDefinition(string dragonGroupID, string description, bool hidden = false) {
    this.dragonGroupID = dragonGroupID;
		this.description = description;
        this.hidden = hidden;
    conditionsID = new List<string>();
    bonusesID = new List<string>();
	}

	public TokenDefinition(AJSValue hash) {
		Parse(hash);
	}

  public List<string> bonusesID {get; private set;}
  public string dragonGroupID { get; private set; }
	public string description {get; private set;}
  /// <summary>
  /// SortIndex and version have public setters, so unlike the other properties they can be changed
  /// after parsing.
  /// </summary>
  public int sortIndex { get; set; }
	public List<string> conditionsID {get; private set;}
  public bool hidden { get; private set; }
  public int version { get; set; }
    
	protected void Parse(AJSValue hash) {
		conditionsID = new List<string>();
    // ConditionsID is read unconditionally, while bonusesID falls back to an empty list when
    // absent.
    foreach (var c in hash[CONDITIONS_ID_PROPERTY].ToList()) {
			conditionsID.Add(c.AsString);
		}

    bonusesID = new List<string>();
    if (hash.HasProperty(BONUSES_ID_PROPERTY)) {
      foreach (var b in hash[BONUSES_ID_PROPERTY].ToList()) {
        bonusesID.Add(b.AsString);
      }
    }
    
    // DragonGroupID is also required; description, sortIndex, hidden and version keep their
    // defaults when missing.
    dragonGroupID = hash[DRAGON_GROUP_ID_PROPERTY].AsString;
		if(hash.HasProperty(DESCRIPTION_PROPERTY)) {
			description = hash[DESCRIPTION_PROPERTY].AsString;
		}
    
    if (hash.HasProperty(SORT_INDEX_PROPERTY)) {
      sortIndex = hash[SORT_INDEX_PROPERTY].AsInt;
    }

    if (hash.HasProperty(HIDDEN_PROPERTY)) {
      hidden = hash[HIDDEN_PROPERTY].AsBool;
    }

    // A token's own version is separate from TokensListDefinition.version.
    if (hash.HasProperty(VERSION_PROPERTY)) {
      version = hash[VERSION_PROPERTY].AsInt;
    }
	}

  /// <summary>
  /// Derived from bonusesID, so JsonIgnore leaves it out of Newtonsoft serialization; it yields the
  /// first bonus id or an empty string.
  /// </summary>
  [Newtonsoft.Json.JsonIgnore]
  public string BonuseID {
    get { return bonusesID.Count > 0? bonusesID[0] : string.Empty; }
  }
}

public class TokensListDefinition {

  /// <summary>
  /// Starts with an empty dictionary and version 0.
  /// </summary>
  public TokensListDefinition() {
    tokens = new Dictionary<string, TokenDefinition>();
  }

  public TokensListDefinition(int _version, Dictionary<string, TokenDefinition> _tokens) {
    version = _version;
    // The caller's dictionary is stored by reference, so later changes to it show through tokens.
    tokens = _tokens;
  }

  public int version { get; private set; }
  public Dictionary<string, TokenDefinition> tokens {get; private set;}
}


public class TokenMapDefinition : BaseDefinition {

	private const string BONUS_TYPE_PROPERTY = "perk_bonus_type";
	private const string FILTER_PROPERTY = "filter";
	
	private string perkTypeId;
	private string tokenBonuseId;
	private string filter;   

	/// <summary>
	/// The perk type id comes from the caller, and perk_bonus_type and filter must both be in the
	/// object.
	/// </summary>
	public TokenMapDefinition(string perk_type_id, AJSValue hash) { 
    perkTypeId = perk_type_id;
    Parse(hash);
	}
	
	protected void Parse(AJSValue hash) {
		tokenBonuseId = hash[BONUS_TYPE_PROPERTY].AsString;
    filter = hash[FILTER_PROPERTY].AsString;		
	}

	public string PerkTypeId { get { return perkTypeId; } }
  public string FilterType { get { return filter; } }
  public string TokenBonusType { get { return tokenBonuseId; } }
}
