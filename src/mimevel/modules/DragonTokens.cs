/*
 * Maintains per-dragon-type token awards. Each token definition under dragon_tokens in
 * context.defs names a dragon group and a list of condition ids, and the ids a player holds are
 * stored as arrays under tokens.tokens_list.<dragonTypeId> in context.storage. The
 * changeTokensBy... entry points build a map from dragon type id to token ids (either the full
 * list the type should now hold, or only ids to add or drop) and pass it to applyChanges,
 * addTokensToPlayer or removeTokensFromPlayer. Those writers then update battle modifiers, the
 * global and new token counters, stream posts and token versions in storage. Conditions are
 * evaluated into result objects with isFilter, conditionOk, dragons, progressCount and totalCount,
 * and checkMultipleConditions chains them so each filter narrows the dragons the next condition
 * sees. A check modifier (ignoreDragonId, dragonCount) lets the preview getters evaluate the state
 * as if one dragon were gone or one more were present.
 */
using System;
using System.Collections.Generic;

namespace mimevel.modules {
	/// <summary>
	/// Declares no instance fields. Every method reads definitions through
	/// haxe.root.globals.context.defs, which is only read here, and reads and writes player state
	/// through context.storage, so two instances share all state.
	/// </summary>
	public class DragonTokens : haxe.lang.HxObject {
		/// <summary>
		/// Bonus type strings matched exactly against the type field of entries under
		/// dragon_tokens.token_bonuses. updateBattleModifiers passes the same strings as
		/// BONUS_DAMAGE and BONUS_MAX_HP as literals, not through these fields, so changing a value
		/// here does not change that path.
		/// </summary>
		public static string BONUS_DAMAGE;
		public static string BONUS_LESS_FOOD;
		public static string BONUS_MAX_HP;
		public static string BONUS_SELECTION_TIME;
		public static string BONUS_RARE_DRAGON_CHANCE;
		public static string BONUS_ADDITIONAL_ESSENCE;
		private static global::System.Collections.Generic.Dictionary<string, int> bonusTypeIndex;
		private static global::System.Collections.Generic.Dictionary<string, int> conditionTypeIndex;
		/// <summary>
		/// Runs once, before the class is first used, and fills the BONUS_* keys.
		/// getBonusModifierForTokens only adds a bonus whose type equals the requested string
		/// exactly, so these values must match the defs character for character.
		/// </summary>
		static DragonTokens() {
			mimevel.modules.DragonTokens.BONUS_DAMAGE = "bonus_damage_percent";
			mimevel.modules.DragonTokens.BONUS_LESS_FOOD = "less_food_percent";
			mimevel.modules.DragonTokens.BONUS_MAX_HP = "bonus_hp_percent";
			mimevel.modules.DragonTokens.BONUS_SELECTION_TIME = "less_selection_time";
			mimevel.modules.DragonTokens.BONUS_RARE_DRAGON_CHANCE = "rare_dragon_better_chance";
			mimevel.modules.DragonTokens.BONUS_ADDITIONAL_ESSENCE = "chance_to_get_additional_essence";
		}
		
		/// <summary>
		/// Leaves the instance untouched. This is the same state the parameterless constructor
		/// produces, because the shared construction body has nothing to set.
		/// </summary>
		public DragonTokens(haxe.lang.EmptyObject empty) {
		}
		
		/// <summary>
		/// Runs the shared construction body. Its body is empty, so the instance ends up in the
		/// same state as with the other constructor.
		/// </summary>
		public DragonTokens() {
			mimevel.modules.DragonTokens.__hx_ctor_mimevel_modules_DragonTokens(this);
		}
		
		/// <summary>
		/// Shared construction body for the parameterless constructor; it is empty because the
		/// class holds no fields to initialise.
		/// </summary>
		public static   void __hx_ctor_mimevel_modules_DragonTokens(mimevel.modules.DragonTokens __hx_this) {
		}
		
		
		/// <summary>
		/// Grants tokens after a map item of type type_id is bought. getTokensToAddOnBuyMapItem
		/// returns, per owned dragon type, the ids whose conditions now pass, and each list goes
		/// straight to addTokensToPlayer with the same time. Types with an empty list still reach
		/// addTokensToPlayer, which rewrites their stored list and battle modifiers but changes no
		/// counters, because updateTokensCount returns on a delta of 0.
		/// </summary>
		public  virtual   void changeTokensByBuyMapItem(string type_id, double time) {
			unchecked {
				// The result maps dragon type id to an array of new token ids. Every value is an
				// array, because a key is created with an empty array before any push.
				object tokensToAdd = this.getTokensToAddOnBuyMapItem(type_id);
				int i = 0;
				haxe.root.Array< object > fieldNames = default(haxe.root.Array<object>);
				// Keys are ordered by compareDragonsByWeight, so dragon types are granted in
				// weight order. That order decides the sequence of tracker entries and which
				// per-type stream post is raised first. If addTokensToPlayer throws for one type,
				// the types sorted before it are already written.
				fieldNames = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.sortKeys<object, object>(((object) (tokensToAdd) ), new haxe.lang.Closure(this, "compareDragonsByWeight", ((int) (643449514) )));
				while (( i < fieldNames.length )) {
					// The key is the dragon type id; its value is cast to an array of token ids
					// for the grant.
					string dragonTypeId = haxe.lang.Runtime.toString(fieldNames[i]);
					int _g1 = i++;
					// Each call saves the list for one type and updates battle modifiers and
					// counters before the next type is handled.
					this.addTokensToPlayer(dragonTypeId, ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (tokensToAdd) ), dragonTypeId)) )) )), time);
				}
				
			}
		}
		
		
		/// <summary>
		/// Comparator for the sortKeys call above. Each key is looked up as map_items.&lt;key&gt;
		/// in defs and its weight is read from a copy of that entry. It returns 1 when a weighs
		/// less, -1 when it weighs more and 0 on a tie, so with an ascending sort heavier keys come
		/// first. Example: weights a=5 and b=8 give 1, and b is placed before a. The keys are
		/// dragon type ids, so map_items needs entries under those ids.
		/// </summary>
		public  virtual   int compareDragonsByWeight(string a, string b) {
			unchecked {
				haxe.lang.Null< int > weightA = haxe.lang.Null<object>.ofDynamic<int>(haxe.lang.Runtime.getField(((global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"map_items", a})))) ))))), "weight", 27685240, true));
				haxe.lang.Null< int > weightB = haxe.lang.Null<object>.ofDynamic<int>(haxe.lang.Runtime.getField(((global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"map_items", b})))) ))))), "weight", 27685240, true));
				// Only the two weights are compared; equal weights return 0 and leave the relative
				// order to sortKeys.
				if (( weightA.value < weightB.value )) {
					return 1;
				}
				else {
					if (( weightA.value > weightB.value )) {
						return - 1;
					}
					else {
						return 0;
					}
				}
				
			}
		}
		
		
		/// <summary>
		/// Returns a new check modifier with ignoreDragonId set to string.Empty and dragonCount 0,
		/// the neutral setting used for live checks. min_count then counts exactly the dragons it
		/// is given. The object is built fresh on each call, so callers may change it without
		/// affecting others.
		/// </summary>
		public  virtual   object getEmptyConditionCheckModifier() {
			unchecked {
				// The two fields are read back elsewhere by name: ignoreDragonId by the count and
				// filter checks, dragonCount by checkMinDragonsCountCondition and
				// getDragonCountTokenChanges.
				return new haxe.lang.DynamicObject(new int[]{2066641920}, new object[]{string.Empty}, new int[]{1232133564}, new double[]{((double) (0) )});
			}
		}
		
		
		/// <summary>
		/// Drops tokens after map items of type type_id are sold. The current item count is passed
		/// as itemCountInStateAfterSell, so the sold item must already be gone from
		/// context.map.items when this runs. getTokensToRemoveOnSellMapItem returns, per dragon
		/// type, the ids whose conditions no longer pass, and each list goes to
		/// removeTokensFromPlayer.
		/// </summary>
		public  virtual   void changeTokensBySellMapItem(string type_id, double time) {
			unchecked {
				// The live count is used here. The preview getTokensLostOnSellMapItem instead
				// passes the live count minus 1.
				object tokensToRemove = this.getTokensToRemoveOnSellMapItem(type_id, haxe.root.globals.context.map.items.getItemsByType(type_id).length);
				int i = 0;
				haxe.root.Array< object > fieldNames = default(haxe.root.Array<object>);
				// Keys are taken in plain order here, with no weight sort. Every listed type holds
				// a stored list containing the candidate token, so removeTokensFromPlayer does not
				// hit its missing-list error.
				fieldNames = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (tokensToRemove) ));
				while (( i < fieldNames.length )) {
					string dragonTypeId = haxe.lang.Runtime.toString(fieldNames[i]);
					int _g1 = i++;
					// Types whose rechecked tokens all still pass arrive with an empty array.
					// Their list is rewritten unchanged and the counters stay as they are.
					this.removeTokensFromPlayer(dragonTypeId, ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (tokensToRemove) ), dragonTypeId)) )) )), time);
				}
				
			}
		}
		
		
		/// <summary>
		/// Recomputes a dragon type's tokens after one of its dragons changes state.
		/// getDragonStateTokenChanges throws for a null or unknown conditionType and otherwise
		/// returns the full list the type should hold, which applyChanges diffs against storage.
		/// </summary>
		public  virtual   void changeTokensByChangeDragonState(string dragonTypeId, string conditionType, double time) {
			this.applyChanges(((object) (this.getDragonStateTokenChanges(dragonTypeId, conditionType)) ), time);
		}
		
		
		/// <summary>
		/// Recomputes a dragon type's tokens after the number of its dragons changes. The empty
		/// modifier means the live count is used, and getDragonCountTokenChanges picks remove-all,
		/// full recheck or min_count-only recheck from that count.
		/// </summary>
		public  virtual   void changeTokensByChangeCountDragon(string dragonTypeId, double time) {
			this.applyChanges(this.getDragonCountTokenChanges(dragonTypeId, this.getEmptyConditionCheckModifier()), time);
		}
		
		
		/// <summary>
		/// Preview of a map item sale. It simulates one item fewer by passing the live count minus
		/// 1, then returns the number of keys in the removal map. The keys are dragon types, and
		/// any type holding a marked token becomes a key before its conditions are rechecked. The
		/// result therefore counts such types, not token ids, whether or not anything would
		/// actually be removed.
		/// </summary>
		public  virtual   int getTokensLostOnSellMapItem(string type_id) {
			unchecked {
				return ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (this.getTokensToRemoveOnSellMapItem(type_id, ( haxe.root.globals.context.map.items.getItemsByType(type_id).length - 1 ))) ))) )) )).length;
			}
		}
		
		
		/// <summary>
		/// Preview of one more dragon of the type. The modifier sets dragonCount to 1, so
		/// getDragonCountTokenChanges switches on the count plus 1 and min_count checks see one
		/// extra dragon. Returns how many ids in the resulting lists are not already stored for
		/// their type, via getTokensAddedCount.
		/// </summary>
		public  virtual   int getTokensAddedOnPlaceDragon(string dragonTypeId) {
			unchecked {
				// Building the changes also runs tracker.logDragonToken through addTokenToChanges
				// and removeTokenFromChanges, so this preview records get and lose entries even
				// though storage is not rewritten here.
				object changes = this.getDragonCountTokenChanges(dragonTypeId, new haxe.lang.DynamicObject(new int[]{2066641920}, new object[]{string.Empty}, new int[]{1232133564}, new double[]{((double) (1) )}));
				// tokens.tokens_list as a whole is the current map of dragon type to held ids that
				// the computed changes are compared against.
				return this.getTokensAddedCount(haxe.root.globals.context.storage.getProperty("tokens.tokens_list", true), ((object) (changes) ));
			}
		}
		
		
		/// <summary>
		/// Preview of selling one dragon. The dragon's type_id is read from
		/// map.dragons.&lt;dragonId&gt;, and ignoreDragonId is set to that id so count and filter
		/// checks skip it. dragonCount stays 0, so the switch in getDragonCountTokenChanges still
		/// uses the live count, which includes this dragon.
		/// </summary>
		public  virtual   int getTokensLostOnSellDragon(string dragonId) {
			unchecked {
				object changes = this.getDragonCountTokenChanges(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.dragons.", dragonId), true)) ), "type_id", 2027188096, true)), new haxe.lang.DynamicObject(new int[]{2066641920}, new object[]{dragonId}, new int[]{1232133564}, new double[]{((double) (0) )}));
				// getTokensLostCount counts stored ids that the computed lists no longer contain,
				// and counts every stored id for a type whose list came back null or empty.
				return this.getTokensLostCount(haxe.root.globals.context.storage.getProperty("tokens.tokens_list", true), ((object) (changes) ));
			}
		}
		
		
		/// <summary>
		/// Progress of one token for one dragon type, returned as an object with current and total.
		/// The token's condition ids are turned into condition objects from
		/// dragon_tokens.token_conditions. A single condition is checked directly against the
		/// type's dragons whose state_id is above 1; several go through checkMultipleConditions.
		/// Example: one min_count condition with count 3 and two such dragons gives current 2,
		/// total 3.
		/// </summary>
		public  virtual   object getTokenProgress(string dragonTypeId, string tokenId) {
			unchecked {
				object nonFilteredDragons = this.getDragonsByTypeId(dragonTypeId);
				// The token definition is read by id; a tokenId absent from the token map gives
				// nothing to read conditionsID from.
				object token = global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId})))) )));
				object conditions = global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_conditions"})))) )));
				object checkModifier = new haxe.lang.DynamicObject(new int[]{2066641920}, new object[]{string.Empty}, new int[]{1232133564}, new double[]{((double) (0) )});
				object res = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				// The mapper closure looks up each condition id in the conditions map; an id
				// absent from token_conditions becomes null in tokenConditions.
				haxe.root.Array< object > tokenConditions = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (token) ), "conditionsID", 1328499795, true)) )) )).map<object>(new global::mimevel.modules.DragonTokens_getTokenProgress_133__Fun(((object) (conditions) )));
				// The two branches can report different totals. A lone filter condition reports
				// the number of input dragons, while checkMultipleConditions takes its total from
				// the last condition, or returns the last filter's own result when the chain
				// reaches it.
				if (( tokenConditions.length == 1 )) {
					object conditionResult = this.checkConditionOnTokens(((object) (tokenConditions[0]) ), ((object) (nonFilteredDragons) ), ((object) (checkModifier) ));
					// progressCount and totalCount are stored as doubles in the result object and
					// cast back to int for the returned object.
					haxe.root.Reflect.setField(((object) (res) ), "current", ((object) (((int) (haxe.lang.Runtime.getField_f(((object) (conditionResult) ), "progressCount", 285460962, true)) )) ));
					haxe.root.Reflect.setField(((object) (res) ), "total", ((object) (((int) (haxe.lang.Runtime.getField_f(((object) (conditionResult) ), "totalCount", 1359231595, true)) )) ));
				}
				else {
					// With several conditions, current is the progressCount of the condition where
					// the chain stopped, or of the last condition if all passed.
					object conditionResult1 = this.checkMultipleConditions(dragonTypeId, ((haxe.root.Array<object>) (tokenConditions) ), ((object) (checkModifier) ));
					haxe.root.Reflect.setField(((object) (res) ), "current", ((object) (((int) (haxe.lang.Runtime.getField_f(((object) (conditionResult1) ), "progressCount", 285460962, true)) )) ));
					haxe.root.Reflect.setField(((object) (res) ), "total", ((object) (((int) (haxe.lang.Runtime.getField_f(((object) (conditionResult1) ), "totalCount", 1359231595, true)) )) ));
				}
				
				return ((object) (res) );
			}
		}
		
		
		/// <summary>
		/// Counts the tokens whose group lists dragonType in its dragonsID, which is the most
		/// tokens the type can hold. A type listed in no group, or whose groups have no tokens,
		/// gets 0. Example: the type appears in groups g1 and g2, three tokens name g1 and one
		/// names g3, giving 3.
		/// </summary>
		public  virtual   int getMaxTokensCountByDragonType(string dragonType) {
			unchecked {
				int res = 0;
				haxe.root.Array< object > groups = new haxe.root.Array<object>(new object[]{});
				// tokens is the dragon_tokens.tokens node; the token map sits one level deeper
				// under its own tokens field, which is read at each use below.
				object tokens = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens"}));
				object dragonGroups = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "dragon_group"}));
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (dragonGroups) ));
				while (( _g < _g1.length )) {
					string groupId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					// indexOf with its default start searches the whole dragonsID array; a type
					// listed in several groups collects each of them.
					if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(haxe.root.Reflect.field(((object) (dragonGroups) ), groupId), "dragonsID", 28270299, true)) )) )).indexOf(((object) (dragonType) ), default(haxe.lang.Null<int>)) >= 0 )) {
						groups.push(((object) (groupId) ));
					}
					
				}
				
				int _g11 = 0;
				haxe.root.Array<object> _g21 = default(haxe.root.Array<object>);
				_g21 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(haxe.lang.Runtime.getField(((object) (tokens) ), "tokens", 300357466, true));
				while (( _g11 < _g21.length )) {
					string tokenId = haxe.lang.Runtime.toString(_g21[_g11]);
					int _g3 = _g11++;
					// Each token names one dragonGroupID, so a token is counted at most once even
					// when several of the type's groups are collected.
					if (( groups.indexOf(((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.root.Reflect.field(haxe.lang.Runtime.getField(((object) (tokens) ), "tokens", 300357466, true), tokenId), "dragonGroupID", 391048967, true))) ), default(haxe.lang.Null<int>)) >= 0 )) {
						res++;
					}
					
				}
				
				return res;
			}
		}
		
		
		/// <summary>
		/// Raises a per-type stream post the first time the stored token count for the type reaches
		/// getMaxTokensCountByDragonType. tokens.stream_posts marks types already posted, so a type
		/// posts at most once. A type with no tokens defined has a maximum of 0, so its first call
		/// passes the check even with no tokens held.
		/// </summary>
		public  virtual   void tryStreamDragonTokensPost(string dragonType) {
			unchecked {
				object streamPosts = haxe.root.globals.context.storage.getProperty("tokens.stream_posts", false);
				// A type without a stored list counts as holding 0 tokens.
				int tokensTotalCount = ( haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonType)) ) ? (((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonType), false)) )) )).length) : (0);
				int tokensCountForDragon = this.getMaxTokensCountByDragonType(dragonType);
				// hasField prevents the post from repeating on later changes for a type that stays
				// at or above its maximum.
				if (( ( tokensTotalCount >= tokensCountForDragon ) && ! haxe.root.Reflect.hasField(streamPosts, dragonType) )) {
					// The dragon type id is the marker key. tryStreamCountTokenPost writes its
					// thresholds, as strings, into the same stream_posts map.
					haxe.root.Reflect.setField(((object) (streamPosts) ), dragonType, ((object) (true) ));
					haxe.root.globals.context.storage.set_property("tokens.stream_posts", ((object) (streamPosts) ));
					object postParams = default(object);
					string _g = haxe.root.Std.@string(((object) (tokensTotalCount) ));
					// The parameters carry the type's token count as a string together with the
					// identifier "stream_dragon_tokens_count".
					postParams = ((object) (new haxe.lang.DynamicObject(new int[]{1836776262, 2090667972}, new object[]{_g, "stream_dragon_tokens_count"}, new int[]{}, new double[]{})) );
					// The marker is saved to storage before the publish event is raised.
					haxe.root.globals.context.storage.set_event("publish", ((object) (postParams) ));
				}
				
			}
		}
		
		
		/// <summary>
		/// Returns a change map with the single key dragonTypeId, holding every token of the type
		/// whose conditions pass now (getActualTokenForDragon). conditionType is only validated, so
		/// a state change re-evaluates all of the type's tokens, not just those with a condition of
		/// that type.
		/// </summary>
		public  virtual   object getDragonStateTokenChanges(string dragonTypeId, string conditionType) {
			unchecked {
				// A null conditionType is rejected with its own message before the switch.
				if (string.Equals(((object) (conditionType) ), default(string))) {
					throw haxe.lang.HaxeException.wrap(((object) (new haxe.root.Error(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("Null condition type \"", conditionType), "\""), default(string))) ));
				}
				
				// The accepted names are the five types checkConditionOnTokens dispatches on. A
				// new condition type must be added to both switches, or state changes for it throw
				// here.
				switch (conditionType) {
					case "has_armor":
					{
						break;
					}
					
					
					case "map_item":
					{
						break;
					}
					
					
					case "min_count":
					{
						break;
					}
					
					
					case "min_level":
					{
						break;
					}
					
					
					case "min_pvp_rank":
					{
						break;
					}
					
					
					default:
					{
						// Any other name throws, so callers must pass one of the five types.
						throw haxe.lang.HaxeException.wrap(((object) (new haxe.root.Error(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("Unknown condition type \"", conditionType), "\""), default(string))) ));
					}
					
				}
				
				// The map is fresh, so applyChanges touches only this type and other stored lists
				// stay as they are.
				object tokenChanges = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				// A type whose tokens all fail gets an empty array, not null. applyChanges then
				// removes every stored id through its diff.
				haxe.root.Reflect.setField(((object) (tokenChanges) ), dragonTypeId, ((object) (this.getActualTokenForDragon(dragonTypeId)) ));
				return ((object) (tokenChanges) );
			}
		}
		
		
		/// <summary>
		/// Finds tokens earned by buying a map item of itemTypeId. It first collects map_item
		/// conditions that target this item type and whose count is at most the current number of
		/// such items. Then, for every token using one of them, it checks each dragon type in the
		/// token's group that the player has and that does not yet hold the token. The token is
		/// kept when all of its conditions pass with the empty modifier. Returns a map of dragon
		/// type to new token ids.
		/// </summary>
		public  virtual   object getTokensToAddOnBuyMapItem(string itemTypeId) {
			unchecked {
				object result = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				object conditions = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_conditions"}));
				// This is the live count, so the bought item must already be in context.map.items
				// for its own purchase to count.
				object itemAmount = haxe.root.globals.context.map.items.getItemsByType(itemTypeId).length;
				haxe.root.Array< object > itemConditions = new haxe.root.Array<object>(new object[]{});
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (conditions) ));
				while (( _g < _g1.length )) {
					string conditionId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					// Example: conditions needing 1 and 3 items of this type, with 2 present: 1 <=
					// 2 is collected, 3 <= 2 is not. Conditions met before this purchase are
					// collected again, but types already holding the token are skipped below.
					if (( string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.root.Reflect.field(((object) (conditions) ), conditionId), "type", 1292432058, true)), "map_item") && string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.root.Reflect.field(((object) (conditions) ), conditionId), "targetID", 1384999276, true)), itemTypeId) && ( haxe.lang.Runtime.compare(((int) (haxe.lang.Runtime.getField_f(haxe.root.Reflect.field(((object) (conditions) ), conditionId), "count", 1248019663, true)) ), ((object) (itemAmount) )) <= 0 ) )) {
						itemConditions.push(((object) (conditionId) ));
					}
					
				}
				
				// Distinct types of dragons whose state_id is above 1; a token is offered only to
				// types in this list.
				object currentPlayerDragons = this.getPlayerDragons();
				int _g11 = 0;
				haxe.root.Array<object> _g21 = default(haxe.root.Array<object>);
				_g21 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (itemConditions) )) ));
				while (( _g11 < _g21.length )) {
					string conditionId1 = haxe.lang.Runtime.toString(_g21[_g11]);
					int _g3 = _g11++;
					// All tokens whose conditionsID includes the collected condition, keyed by
					// token id.
					object conditionTokens = this.getTokensWithCondition(conditionId1);
					int _g32 = 0;
					haxe.root.Array< object > _g31 = default(haxe.root.Array<object>);
					_g31 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(conditionTokens);
					while (( _g32 < _g31.length )) {
						string tokenId = haxe.lang.Runtime.toString(_g31[_g32]);
						int _g4 = _g32++;
						object token = haxe.root.Reflect.field(((object) (conditionTokens) ), tokenId);
						// The group is read by the token's dragonGroupID; its dragonsID lists the
						// dragon types that can hold the token.
						object tokenGroup = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "dragon_group", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (token) ), "dragonGroupID", 391048967, true))}));
						// Turns the token's condition ids into condition objects from the
						// token_conditions map read above.
						haxe.root.Array< object > tokenConditions = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (token) ), "conditionsID", 1328499795, true)) )) )).map<object>(new global::mimevel.modules.DragonTokens_getTokensToAddOnBuyMapItem_335__Fun(((object) (conditions) )));
						int _g5 = 0;
						haxe.root.Array<object> _g6 = default(haxe.root.Array<object>);
						_g6 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (tokenGroup) ), "dragonsID", 28270299, true)) ));
						while (( _g5 < _g6.length )) {
							string dragonType = haxe.lang.Runtime.toString(_g6[_g5]);
							int _g7 = _g5++;
							// Skips types with no dragon whose state_id is above 1.
							if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (currentPlayerDragons) )) )).indexOf(((object) (dragonType) ), default(haxe.lang.Null<int>)) == - 1 )) {
								continue;
							}
							
							// Skips types whose stored list already contains the token. The check
							// reads storage, not result.
							if (( haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonType)) )) {
								if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonType), true)) )) )).indexOf(((object) (tokenId) ), default(haxe.lang.Null<int>)) != - 1 )) {
									continue;
								}
								
							}
							
							// The key is created before the condition check, so a type reached
							// here appears in the result even when no token passes.
							// changeTokensByBuyMapItem then calls addTokensToPlayer for it with an
							// empty list.
							if (! haxe.root.Reflect.hasField(result, dragonType)) {
								haxe.root.Reflect.setField(((object) (result) ), dragonType, ((object) (new haxe.root.Array<object>(new object[]{})) ));
							}
							
							// A fresh empty modifier: no dragon is ignored and none is added.
							if (this.checkTokenConditions(dragonType, ((haxe.root.Array<object>) (tokenConditions) ), ((object) (this.getEmptyConditionCheckModifier())) )) {
								((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (result) ), dragonType)) )) )).push(((object) (tokenId) ));
							}
							
						}
						
					}
					
				}
				
				return ((object) (result) );
			}
		}
		
		
		/// <summary>
		/// Tokens a dragon type should hold right now. It collects the groups whose dragonsID lists
		/// the type, then the tokens naming one of those groups, then keeps those whose conditions
		/// pass for the type through the filter closure. Returns token ids in the key order of the
		/// token map.
		/// </summary>
		public  virtual   haxe.root.Array<object> getActualTokenForDragon(string dragonTypeId) {
			unchecked {
				mimevel.modules.DragonTokens _gthis = this;
				object dragonGroups = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "dragon_group"}));
				haxe.root.Array< object > groups = new haxe.root.Array<object>(new object[]{});
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (dragonGroups) ));
				while (( _g < _g1.length )) {
					string groupId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					// A type can belong to several groups; all of them are collected.
					if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(haxe.root.Reflect.field(((object) (dragonGroups) ), groupId), "dragonsID", 28270299, true)) )) )).indexOf(((object) (dragonTypeId) ), default(haxe.lang.Null<int>)) != - 1 )) {
						groups.push(((object) (groupId) ));
					}
					
				}
				
				// The token map here is only used to read each token's dragonGroupID.
				object tokens = global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens"})))) )));
				haxe.root.Array< object > tokensIds = new haxe.root.Array<object>(new object[]{});
				int _g11 = 0;
				haxe.root.Array< object > _g21 = default(haxe.root.Array<object>);
				_g21 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (tokens) ));
				while (( _g11 < _g21.length )) {
					string tokenId = haxe.lang.Runtime.toString(_g21[_g11]);
					int _g3 = _g11++;
					// A token is kept when its dragonGroupID is one of the type's groups.
					if (( groups.indexOf(((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(haxe.root.Reflect.field(((object) (tokens) ), tokenId), "dragonGroupID", 391048967, true))) ), default(haxe.lang.Null<int>)) != - 1 )) {
						tokensIds.push(((object) (tokenId) ));
					}
					
				}
				
				// The filter closure captures dragonTypeId and this. For each id it re-reads the
				// token from defs and runs checkTokenConditions with a neutral modifier.
				return tokensIds.filter(new global::mimevel.modules.DragonTokens_getActualTokenForDragon_386__Fun(((string) (dragonTypeId) ), ((mimevel.modules.DragonTokens) (_gthis) )));
			}
		}
		
		
		/// <summary>
		/// Maps token id to token definition for every token whose conditionsID contains
		/// conditionId. The result is an empty map when no token uses the condition.
		/// </summary>
		public  virtual   object getTokensWithCondition(string conditionId) {
			unchecked {
				object result = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				object tokens = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens"}));
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (tokens) ));
				while (( _g < _g1.length )) {
					string tokenId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					object token = haxe.root.Reflect.field(((object) (tokens) ), tokenId);
					if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (token) ), "conditionsID", 1328499795, true)) )) )).indexOf(((object) (conditionId) ), default(haxe.lang.Null<int>)) != - 1 )) {
						haxe.root.Reflect.setField(((object) (result) ), tokenId, ((object) (token) ));
					}
					
				}
				
				return ((object) (result) );
			}
		}
		
		
		/// <summary>
		/// Finds tokens lost when map items of itemTypeId drop to itemCountInStateAfterSell. First
		/// it marks every held token, for any dragon type, that has a map_item condition on this
		/// item with a count above the new amount. Then, for each marked token and each type of its
		/// group that has dragons with state_id above 1 and holds the token, it rechecks all of the
		/// token's conditions with the empty modifier and lists the token when they fail. Returns a
		/// map of dragon type to ids to remove.
		/// </summary>
		public  virtual   object getTokensToRemoveOnSellMapItem(string itemTypeId, int itemCountInStateAfterSell) {
			unchecked {
				object result = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				// tokens.tokens_list maps dragon type id to the array of held token ids.
				object tokens = haxe.root.globals.context.storage.getProperty("tokens.tokens_list", false);
				// itemTokens is used as a set of token id to true, so a token held by several
				// types or marked by several conditions appears once.
				object itemTokens = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (tokens) ));
				while (( _g < _g1.length )) {
					string dragonTypeId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					int _g3 = 0;
					haxe.root.Array< object > _g4 = default(haxe.root.Array<object>);
					_g4 = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (tokens) ), dragonTypeId)) )) ));
					while (( _g3 < _g4.length )) {
						string tokenId = haxe.lang.Runtime.toString(_g4[_g3]);
						int _g5 = _g3++;
						// Every held token's condition ids are read from its definition by token
						// id.
						haxe.root.Array< object > conditionsId = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId})))) ))))), "conditionsID", 1328499795, true)) )) ));
						int _g6 = 0;
						haxe.root.Array< object > _g7 = default(haxe.root.Array<object>);
						_g7 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (conditionsId) )) ));
						while (( _g6 < _g7.length )) {
							string conditionId = haxe.lang.Runtime.toString(_g7[_g6]);
							int _g8 = _g6++;
							object condition = global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_conditions", conditionId})))) )));
							// Example: a condition needs 3 items and 2 remain after the sale; 3 >
							// 2 marks the token. With 3 remaining it would not be marked.
							if (( string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (condition) ), "type", 1292432058, true)), "map_item") && string.Equals(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (condition) ), "targetID", 1384999276, true)), itemTypeId) && ( haxe.lang.Runtime.compare(((int) (haxe.lang.Runtime.getField_f(((object) (condition) ), "count", 1248019663, true)) ), ((object) (itemCountInStateAfterSell) )) > 0 ) )) {
								haxe.root.Reflect.setField(((object) (itemTokens) ), tokenId, ((object) (true) ));
							}
							
						}
						
					}
					
				}
				
				object playerDragons = this.getPlayerDragons();
				int _g9 = 0;
				haxe.root.Array< object > _g10 = default(haxe.root.Array<object>);
				_g10 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(((object) (itemTokens) ));
				while (( _g9 < _g10.length )) {
					string itemTokenId = haxe.lang.Runtime.toString(_g10[_g9]);
					int _g11 = _g9++;
					// The marked token's definition and group are looked up again by id from defs.
					object itemToken = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", itemTokenId}));
					object tokenGroup = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "dragon_group", haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (itemToken) ), "dragonGroupID", 391048967, true))}));
					haxe.root.Array< object > tempConditionsId = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (itemToken) ), "conditionsID", 1328499795, true)) )) ));
					// This mapper resolves each condition id directly through defs.searchProperty
					// instead of reading a captured map.
					haxe.root.Array< object > tempConditions = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (tempConditionsId) )) )).map<object>(new global::mimevel.modules.DragonTokens_getTokensToRemoveOnSellMapItem_465__Fun());
					int _g12 = 0;
					haxe.root.Array< object > _g13 = default(haxe.root.Array<object>);
					_g13 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (tokenGroup) ), "dragonsID", 28270299, true)) ));
					while (( _g12 < _g13.length )) {
						string dragon = haxe.lang.Runtime.toString(_g13[_g12]);
						int _g14 = _g12++;
						// Skips types with no dragon whose state_id is above 1.
						if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (playerDragons) )) )).indexOf(((object) (dragon) ), default(haxe.lang.Null<int>)) == - 1 )) {
							continue;
						}
						
						// A type is considered only if its stored list contains the marked token.
						if (( ! haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragon)) || ( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragon), true)) )) )).indexOf(((object) (itemTokenId) ), default(haxe.lang.Null<int>)) == - 1 ) )) {
							continue;
						}
						
						// The key is created before the recheck, so types whose token still passes
						// appear with an empty array. removeTokensFromPlayer accepts that and
						// rewrites the list unchanged.
						if (! haxe.root.Reflect.hasField(result, dragon)) {
							haxe.root.Reflect.setField(((object) (result) ), dragon, ((object) (new haxe.root.Array<object>(new object[]{})) ));
						}
						
						// The recheck reads the live item count in checkMapItemCondition, not
						// itemCountInStateAfterSell. The outcome reflects the sale only once the
						// items are gone from the map.
						if (! this.checkTokenConditions(dragon, ((haxe.root.Array<object>) (tempConditions) ), ((object) (this.getEmptyConditionCheckModifier())) )) {
							((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (result) ), dragon)) )) )).push(((object) (itemTokenId) ));
						}
						
					}
					
				}
				
				return ((object) (result) );
			}
		}
		
		
		/// <summary>
		/// Short form of getTokenChangesEx with no seed map and the empty modifier.
		/// parametr_change_name becomes the condition type filter, and null re-evaluates every
		/// token of the type.
		/// </summary>
		public  virtual   object getTokenChanges(string dragonTypeId, string parametr_change_name) {
			unchecked {
				return this.getTokenChangesEx(dragonTypeId, parametr_change_name, default(object), this.getEmptyConditionCheckModifier());
			}
		}
		
		
		/// <summary>
		/// Re-evaluates every token whose group includes dragonTypeId and returns a map whose entry
		/// for the type is the complete list the type should hold. The entry starts from the stored
		/// list (updateChanges), gains tokens that pass and loses those that fail. With
		/// conditionType set, only tokens having a condition of that type are re-evaluated, and the
		/// rest keep their stored state. A non-null recentChanges is changed in place and returned,
		/// so results for several types can be gathered in one map.
		/// </summary>
		public  virtual   object getTokenChangesEx(string dragonTypeId, string conditionType, object recentChanges, object checkModifier) {
			unchecked {
				object changedTokensByParametrChange = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				// Copies of the token, group and condition maps from defs; they are only read
				// below.
				object tokens = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens"})));
				object dragonGroups = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "dragon_group"})));
				object conditions = global::haxe.root.CopyObject.copyObject<object>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_conditions"})));
				if (( recentChanges != null )) {
					changedTokensByParametrChange = ((object) (recentChanges) );
				}
				
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (((object) (tokens) )) ));
				while (( _g < _g1.length )) {
					string tokenId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					object token = haxe.root.Reflect.field(((object) (tokens) ), tokenId);
					object tokenGroup = haxe.root.Reflect.field(((object) (dragonGroups) ), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (token) ), "dragonGroupID", 391048967, true)));
					// A token naming an unknown group gets a null tokenGroup and null
					// groupDragons, and is then skipped rather than read further.
					haxe.root.Array< object > groupDragons = ( ( tokenGroup == null ) ? default(haxe.root.Array<object>) : ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (tokenGroup) ), "dragonsID", 28270299, true)) )) )) );
					if (( ( groupDragons == null ) || ( groupDragons.indexOf(((object) (dragonTypeId) ), default(haxe.lang.Null<int>)) == - 1 ) )) {
						continue;
					}
					
					haxe.root.Array< object > tokenConditions = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (token) ), "conditionsID", 1328499795, true)) )) )).map<object>(new global::mimevel.modules.DragonTokens_getTokenChangesEx_528__Fun(((object) (conditions) )));
					// A null conditionType re-evaluates every token in the group;
					// tokenHasCondition would also return true for null.
					if (( conditionType != null )) {
						if (! this.tokenHasCondition(tokenConditions, conditionType)) {
							continue;
						}
						
					}
					
					// The modifier reaches every condition check, so a preview that ignores a
					// dragon or adds one can change the outcome here.
					if (this.checkTokenConditions(dragonTypeId, tokenConditions, ((object) (checkModifier) ))) {
						// Both helpers seed the type's entry from storage first, so held tokens
						// that are not re-evaluated stay in the entry.
						this.addTokenToChanges(dragonTypeId, tokenId, ((object) (changedTokensByParametrChange) ));
					}
					else {
						this.removeTokenFromChanges(dragonTypeId, tokenId, ((object) (changedTokensByParametrChange) ));
					}
					
				}
				
				return ((object) (changedTokensByParametrChange) );
			}
		}
		
		
		/// <summary>
		/// Returns the type's dragons as a map of dragon id to dragon object. Ids come from the
		/// index map.item_type_index.&lt;type&gt;, where only entries set to true count. Each
		/// dragon is read from map.dragons.&lt;id&gt; and kept only if its state.state_id is above
		/// 1. A type with no index gives an empty map.
		/// </summary>
		public  virtual   object getDragonsByTypeId(string dragonTypeId) {
			unchecked {
				if (! haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("map.item_type_index.", dragonTypeId))) {
					return ((object) (new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
				}
				
				object dragonIds = haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.item_type_index.", dragonTypeId), false);
				object filteredDragons = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(((object) (((object) (dragonIds) )) ));
				while (( _g < _g1.length )) {
					string dragonId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					// Index entries whose value is false are skipped.
					if (! haxe.lang.Runtime.toBool(haxe.root.Reflect.field(((object) (dragonIds) ), dragonId))) {
						continue;
					}
					
					object dragon = haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("map.dragons.", dragonId), false);
					// Example: state_id 0 or 1 is skipped and 2 is kept. getPlayerDragons uses the
					// same cut, so both agree on which dragons count.
					if (( haxe.lang.Runtime.compare(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(((object) (dragon) ), "state", 67859985, true), "state_id", 1602706569, true)) ), 1) <= 0 )) {
						continue;
					}
					
					haxe.root.Reflect.setField(((object) (filteredDragons) ), dragonId, ((object) (dragon) ));
				}
				
				return ((object) (filteredDragons) );
			}
		}
		
		
		/// <summary>
		/// True when all conditions pass for the type. One condition is checked against the type's
		/// dragons directly; more go through checkMultipleConditions, which narrows the dragons
		/// condition by condition. Only conditionOk of the result is used.
		/// </summary>
		public  virtual   bool checkTokenConditions(string dragonTypeId, haxe.root.Array<object> conditions, object checkModifier) {
			unchecked {
				bool result = false;
				if (( conditions.length == 1 )) {
					object filteredDragons = this.getDragonsByTypeId(dragonTypeId);
					result = haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(((object) (this.checkConditionOnTokens(((object) (conditions[0])), ((object) (filteredDragons) ), ((object) (checkModifier) ))) ), "conditionOk", 1614154647, true));
				}
				else {
					result = haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(((object) (this.checkMultipleConditions(dragonTypeId, ((haxe.root.Array<object>) (conditions) ), ((object) (checkModifier) ))) ), "conditionOk", 1614154647, true));
				}
				
				return result;
			}
		}
		
		
		/// <summary>
		/// Whether any condition in the list has the given type. A null type counts as a match, and
		/// an empty list returns false for any non-null type.
		/// </summary>
		public  virtual   bool tokenHasCondition(haxe.root.Array<object> conditions, string conditionType) {
			unchecked {
				if (string.Equals(((object) (conditionType) ), default(string))) {
					return true;
				}
				
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (conditions) )) ));
				while (( _g < _g1.length )) {
					object condition = _g1[_g];
					int _g2 = _g++;
					if (string.Equals(((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (condition) ), "type", 1292432058, true))) ), ((object) (conditionType) ))) {
						return true;
					}
					
				}
				
				return false;
			}
		}
		
		
		/// <summary>
		/// Evaluates conditions in order against a shrinking set of dragons. Filter results
		/// (has_armor, min_level, min_pvp_rank) replace the set with the dragons that passed, while
		/// map_item and min_count pass the set on unchanged. The chain stops as soon as a filter
		/// leaves no dragons or a map_item or min_count check fails.
		/// </summary>
		public  virtual   object checkMultipleConditions(string dragonTypeId, haxe.root.Array<object> conditions, object checkModifier) {
			unchecked {
				int i = 0;
				object filteredDragons = this.getDragonsByTypeId(dragonTypeId);
				// Summary returned on failure or after every step passes: isFilter false,
				// conditionOk false, dragons set to the starting set, and progress and total at 0
				// until set below.
				object totalResult = new haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{false, false, filteredDragons}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )});
				// The chain's total comes from its last condition: that condition's count for
				// map_item and min_count, and 1 for any other type. Example: [min_level 10,
				// min_count 3] gives totalCount 3. An empty list has no last element, so callers
				// must pass at least one condition.
				object lastCondition = conditions[( conditions.length - 1 )];
				if (( string.Equals(((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (lastCondition) ), "type", 1292432058, true))) ), "map_item") || string.Equals(((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (lastCondition) ), "type", 1292432058, true))) ), "min_count") )) {
					haxe.lang.Runtime.setField_f(((object) (totalResult) ), "totalCount", 1359231595, (double)(((int) (haxe.lang.Runtime.getField_f(((object) (lastCondition) ), "count", 1248019663, true)) )));
				}
				else {
					haxe.lang.Runtime.setField_f(((object) (totalResult) ), "totalCount", 1359231595, ((double) (1) ));
				}
				
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (conditions) )) ));
				while (( _g < _g1.length )) {
					object condition = _g1[_g];
					int _g2 = _g++;
					// Each condition sees the dragons left by the previous one.
					object result = this.checkConditionOnTokens(((object) (condition) ), ((object) (filteredDragons) ), ((object) (checkModifier) ));
					bool isLastIteration = ( i == ( conditions.length - 1 ) );
					// Results from map_item and min_count carry their input set in dragons, so the
					// set passes through them unchanged.
					filteredDragons = haxe.lang.Runtime.getField(((object) (result) ), "dragons", 1901682432, true);
					// progressCount is overwritten at each step, so a stopped chain reports the
					// progress of the condition that stopped it. Example: [min_level 10, min_count
					// 3] with 2 of 4 dragons at level 10: the filter keeps 2, min_count counts 2 <
					// 3 and fails, and the summary reports 2 of 3 with conditionOk false.
					haxe.lang.Runtime.setField_f(((object) (totalResult) ), "progressCount", 285460962, (double)(((int) (haxe.lang.Runtime.getField_f(((object) (result) ), "progressCount", 285460962, true)) )));
					// Mid-chain, only a filter's emptiness matters. Its own conditionOk, which
					// needs every input dragon to pass, is ignored unless the filter is last.
					if (haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(((object) (result) ), "isFilter", 1570683714, true))) {
						if (( ( haxe.lang.Runtime.getField(((object) (result) ), "dragons", 1901682432, true) == null ) || ( haxe.root.Reflect.fields(haxe.lang.Runtime.getField(((object) (result) ), "dragons", 1901682432, true)).length == 0 ) )) {
							// A filter that keeps no dragons ends the chain with the failed
							// summary, whatever comes after it.
							return ((object) (totalResult) );
						}
						
						
						// When the last condition is a filter, its own result is returned as is.
						// Its conditionOk, progress (kept dragons) and total (input dragons) then
						// replace the summary.
						if (isLastIteration) {
							return ((object) (result) );
						}
						
					}
					else {
						// A failed map_item or min_count check ends the chain at once.
						if (! haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(((object) (result) ), "conditionOk", 1614154647, true))) {
							return ((object) (totalResult) );
						}
						
					}
					
					i++;
				}
				
				// Reached only when the last condition is a map_item or min_count check and every
				// step passed.
				haxe.lang.Runtime.setField(((object) (totalResult) ), "conditionOk", 1614154647, ((object) (true) ));
				return ((object) (totalResult) );
			}
		}
		
		
		/// <summary>
		/// Checks a single condition for a type with the empty modifier and returns only
		/// conditionOk.
		/// </summary>
		public  virtual   bool checkCondition(string dragonTypeId, object condition) {
			object filteredDragons = this.getDragonsByTypeId(dragonTypeId);
			return haxe.lang.Runtime.toBool(haxe.lang.Runtime.getField(((object) (this.checkConditionOnTokens(((object) (condition) ), ((object) (filteredDragons) ), ((object) (this.getEmptyConditionCheckModifier())) )) ), "conditionOk", 1614154647, true));
		}
		
		
		/// <summary>
		/// Dispatches on the condition's type field to the five checks; an unrecognised type
		/// returns null.
		/// </summary>
		public  virtual   object checkConditionOnTokens(object condition, object filteredDragons, object checkModifier) {
			unchecked {
				object result = default(object);
				switch (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (condition) ), "type", 1292432058, true))) {
					case "has_armor":
					{
						result = this.checkDragonHasArmorCondition(((object) (condition) ), ((object) (filteredDragons) ), ((object) (checkModifier) ));
						break;
					}
					
					
					case "map_item":
					{
						result = this.checkMapItemCondition(((object) (condition) ), ((object) (filteredDragons) ), ((object) (checkModifier) ));
						break;
					}
					
					
					case "min_count":
					{
						result = this.checkMinDragonsCountCondition(((object) (condition) ), ((object) (filteredDragons) ), ((object) (checkModifier) ));
						break;
					}
					
					
					case "min_level":
					{
						result = this.checkMinDragonLevelCondition(((object) (condition) ), ((object) (filteredDragons) ), ((object) (checkModifier) ));
						break;
					}
					
					
					case "min_pvp_rank":
					{
						result = this.checkMinDragonsPvpRankCondition(((object) (condition) ), ((object) (filteredDragons) ), ((object) (checkModifier) ));
						break;
					}
					
				}
				
				return ((object) (result) );
			}
		}
		
		
		/// <summary>
		/// map_item check: progressCount is the number of items of targetID on the map, totalCount
		/// is the condition's count, and the check passes when progress reaches count. Example:
		/// count 3 with 4 items gives 4 of 3, passing. sourceDragons is passed through as dragons,
		/// isFilter stays false, and checkModifier is not read, so previews cannot simulate item
		/// changes here.
		/// </summary>
		public  virtual   object checkMapItemCondition(object condition, object sourceDragons, object checkModifier) {
			unchecked {
				object condResult = new haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{false, false, sourceDragons}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )});
				haxe.lang.Runtime.setField_f(((object) (condResult) ), "progressCount", 285460962, (double)(haxe.root.globals.context.map.items.getItemsByType(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (condition) ), "targetID", 1384999276, true))).length));
				haxe.lang.Runtime.setField_f(((object) (condResult) ), "totalCount", 1359231595, (double)(((int) (haxe.lang.Runtime.getField_f(((object) (condition) ), "count", 1248019663, true)) )));
				haxe.lang.Runtime.setField(((object) (condResult) ), "conditionOk", 1614154647, ((object) (( haxe.lang.Runtime.compare(((int) (haxe.lang.Runtime.getField_f(((object) (condResult) ), "progressCount", 285460962, true)) ), ((int) (haxe.lang.Runtime.getField_f(((object) (condition) ), "count", 1248019663, true)) )) >= 0 )) ));
				return ((object) (condResult) );
			}
		}
		
		
		/// <summary>
		/// min_count check: counts the source dragons except the one named by ignoreDragonId, then
		/// adds the modifier's dragonCount. Example: source {a,b} with b ignored, dragonCount 0 and
		/// count 2 gives progress 1, failing; with no id ignored and dragonCount 1 it gives 3,
		/// passing.
		/// </summary>
		public  virtual   object checkMinDragonsCountCondition(object condition, object sourceDragons, object checkModifier) {
			unchecked {
				object condResult = new haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{false, false, sourceDragons}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )});
				int playerDragonsCount = 0;
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (sourceDragons) ))) ));
				while (( _g < _g1.length )) {
					string id = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					// The ignored dragon is skipped by id only; every other source entry counts
					// once.
					if (string.Equals(((object) (id) ), ((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (checkModifier) ), "ignoreDragonId", 2066641920, true))) ))) {
						continue;
					}
					
					playerDragonsCount++;
				}
				
				haxe.lang.Runtime.setField_f(((object) (condResult) ), "progressCount", 285460962, ((double) (( playerDragonsCount + ((int) (haxe.lang.Runtime.getField_f(((object) (checkModifier) ), "dragonCount", 1232133564, true)) ) )) ));
				haxe.lang.Runtime.setField_f(((object) (condResult) ), "totalCount", 1359231595, (double)(((int) (haxe.lang.Runtime.getField_f(((object) (condition) ), "count", 1248019663, true)) )));
				haxe.lang.Runtime.setField(((object) (condResult) ), "conditionOk", 1614154647, ((object) (( haxe.lang.Runtime.compare(((int) (haxe.lang.Runtime.getField_f(((object) (condResult) ), "progressCount", 285460962, true)) ), ((int) (haxe.lang.Runtime.getField_f(((object) (condition) ), "count", 1248019663, true)) )) >= 0 )) ));
				return ((object) (condResult) );
			}
		}
		
		
		/// <summary>
		/// has_armor filter: keeps the source dragons, except the ignored one, that have an
		/// armor_id field. progressCount is the number kept and totalCount the number of source
		/// dragons, including the ignored one. conditionOk comes from getFilterResult: true only
		/// when every non-ignored source dragon has armor and at least one exists.
		/// </summary>
		public  virtual   object checkDragonHasArmorCondition(object condition, object sourceDragons, object checkModifier) {
			unchecked {
				object filteredDragons = default(object);
				object tmp = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				// Starts as a filter result (isFilter true, conditionOk false) with tmp as its own
				// new dragons map, so sourceDragons is never modified.
				filteredDragons = ((object) (new haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{true, false, tmp}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )}) ));
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (sourceDragons) ))) ));
				while (( _g < _g1.length )) {
					string dragonId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (string.Equals(((object) (dragonId) ), ((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (checkModifier) ), "ignoreDragonId", 2066641920, true))) ))) {
						continue;
					}
					
					object dragon = haxe.root.Reflect.field(((object) (sourceDragons) ), dragonId);
					if (haxe.root.Reflect.hasField(dragon, "armor_id")) {
						haxe.root.Reflect.setField(haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true), dragonId, ((object) (dragon) ));
					}
					
				}
				
				haxe.lang.Runtime.setField_f(((object) (filteredDragons) ), "progressCount", 285460962, (double)(haxe.root.Reflect.fields(haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true)).length));
				haxe.lang.Runtime.setField_f(((object) (filteredDragons) ), "totalCount", 1359231595, (double)(haxe.root.Reflect.fields(((object) (sourceDragons) )).length));
				haxe.lang.Runtime.setField(((object) (filteredDragons) ), "conditionOk", 1614154647, ((object) (this.getFilterResult(((object) (sourceDragons) ), ((object) (haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true)) ), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (checkModifier) ), "ignoreDragonId", 2066641920, true)))) ));
				return ((object) (filteredDragons) );
			}
		}
		
		
		/// <summary>
		/// min_pvp_rank filter: a dragon passes when storage holds
		/// map.dragons.&lt;id&gt;.victory_count and calculateDragonRank of its victory_count is at
		/// least the condition's count. Dragons without that stored property do not pass. Counts
		/// and conditionOk are derived as in checkDragonHasArmorCondition.
		/// </summary>
		public  virtual   object checkMinDragonsPvpRankCondition(object condition, object sourceDragons, object checkModifier) {
			unchecked {
				object filteredDragons = default(object);
				object tmp = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				filteredDragons = ((object) (new haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{true, false, tmp}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )}) ));
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (sourceDragons) ))) ));
				while (( _g < _g1.length )) {
					string dragonId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (string.Equals(((object) (dragonId) ), ((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (checkModifier) ), "ignoreDragonId", 2066641920, true))) ))) {
						continue;
					}
					
					object dragon = haxe.root.Reflect.field(((object) (sourceDragons) ), dragonId);
					// The existence check reads storage by dragon id, while the victory count
					// passed to calculateDragonRank is read from the dragon object in
					// sourceDragons.
					if (( haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("map.dragons.", dragonId), ".victory_count")) && ( haxe.lang.Runtime.compare(((object) (haxe.root.globals.context.map.dragons.calculateDragonRank(haxe.lang.Runtime.toInt(haxe.lang.Runtime.getField(((object) (dragon) ), "victory_count", 1930600802, true))))), ((int) (haxe.lang.Runtime.getField_f(((object) (condition) ), "count", 1248019663, true)) )) >= 0 ) )) {
						haxe.root.Reflect.setField(haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true), dragonId, ((object) (dragon) ));
					}
					
				}
				
				haxe.lang.Runtime.setField_f(((object) (filteredDragons) ), "progressCount", 285460962, (double)(haxe.root.Reflect.fields(haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true)).length));
				haxe.lang.Runtime.setField_f(((object) (filteredDragons) ), "totalCount", 1359231595, (double)(haxe.root.Reflect.fields(((object) (sourceDragons) )).length));
				haxe.lang.Runtime.setField(((object) (filteredDragons) ), "conditionOk", 1614154647, ((object) (this.getFilterResult(((object) (sourceDragons) ), ((object) (haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true)) ), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (checkModifier) ), "ignoreDragonId", 2066641920, true)))) ));
				return ((object) (filteredDragons) );
			}
		}
		
		
		/// <summary>
		/// min_level filter: a dragon passes when context.map.dragons.get_level returns at least
		/// the condition's count. Example: count 10 with levels 12, 9 and 10 keeps two, giving
		/// progress 2 and total 3, with conditionOk false because one dragon fails.
		/// </summary>
		public  virtual   object checkMinDragonLevelCondition(object condition, object sourceDragons, object checkModifier) {
			unchecked {
				object filteredDragons = default(object);
				object tmp = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				filteredDragons = ((object) (new haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{true, false, tmp}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )}) ));
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (sourceDragons) ))) ));
				while (( _g < _g1.length )) {
					string dragonId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (string.Equals(((object) (dragonId) ), ((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (checkModifier) ), "ignoreDragonId", 2066641920, true))) ))) {
						continue;
					}
					
					object dragon = haxe.root.Reflect.field(((object) (sourceDragons) ), dragonId);
					if (( haxe.lang.Runtime.compare(((object) (haxe.root.globals.context.map.dragons.get_level(((object) (dragon) )))), ((int) (haxe.lang.Runtime.getField_f(((object) (condition) ), "count", 1248019663, true)) )) >= 0 )) {
						haxe.root.Reflect.setField(haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true), dragonId, ((object) (dragon) ));
					}
					
				}
				
				haxe.lang.Runtime.setField_f(((object) (filteredDragons) ), "progressCount", 285460962, (double)(haxe.root.Reflect.fields(haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true)).length));
				haxe.lang.Runtime.setField_f(((object) (filteredDragons) ), "totalCount", 1359231595, (double)(haxe.root.Reflect.fields(((object) (sourceDragons) )).length));
				haxe.lang.Runtime.setField(((object) (filteredDragons) ), "conditionOk", 1614154647, ((object) (this.getFilterResult(((object) (sourceDragons) ), ((object) (haxe.lang.Runtime.getField(((object) (filteredDragons) ), "dragons", 1901682432, true)) ), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (checkModifier) ), "ignoreDragonId", 2066641920, true)))) ));
				return ((object) (filteredDragons) );
			}
		}
		
		
		/// <summary>
		/// True for a null map or a map with no fields.
		/// </summary>
		public  virtual   bool hasNoDragons(object map) {
			return ( ( map == null ) || ( haxe.root.Reflect.fields(((object) (map) )).length == 0 ) );
		}
		
		
		/// <summary>
		/// Decides a filter's conditionOk. It counts source keys other than ignoreKey and compares
		/// that with the number of kept entries; equal and non-zero means every considered dragon
		/// passed. Example: source {a,b,c} with b ignored and {a,c} kept gives 2 == 2, true.
		/// </summary>
		public  virtual   bool getFilterResult(object source, object result, string ignoreKey) {
			unchecked {
				int sourceCount = 0;
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (source) ))) ));
				while (( _g < _g1.length )) {
					string id = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (string.Equals(((object) (ignoreKey) ), ((object) (id) ))) {
						continue;
					}
					
					sourceCount++;
				}
				
				int resultCount = haxe.root.Reflect.fields(((object) (result) )).length;
				// With no dragons left to consider, for example a source of only the ignored
				// dragon, it returns false, so a filter is not met on an empty set.
				if (( sourceCount > 0 )) {
					return ( sourceCount == resultCount );
				}
				else {
					return false;
				}
				
			}
		}
		
		
		/// <summary>
		/// Rewrites tokens.battle_mods.&lt;type&gt; from the type's held tokens: damage from
		/// bonus_damage_percent bonuses and max_hp from bonus_hp_percent, each as a fraction. If
		/// neither is positive the whole entry is set to null; otherwise .damage and .max_hp are
		/// each set, or set to null when not positive. Example: damage forces 10 and 5 with no hp
		/// bonus give damage 0.15 and max_hp null.
		/// </summary>
		public  virtual   void updateBattleModifiers(string dragonTypeId) {
			unchecked {
				// Creates tokens.battle_mods as an empty map when absent, before the dotted paths
				// below are written.
				if (! haxe.root.globals.context.storage.has_property("tokens.battle_mods")) {
					haxe.root.globals.context.storage.set_property("tokens.battle_mods", new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
				}
				
				double damageModifier = this.getBonusModifierForDragon(dragonTypeId, "bonus_damage_percent");
				double maxHpModifier = this.getBonusModifierForDragon(dragonTypeId, "bonus_hp_percent");
				if (( ( damageModifier <= 0 ) && ( maxHpModifier <= 0 ) )) {
					haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), default(object));
					return;
				}
				
				if (( damageModifier > 0 )) {
					haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), ".damage"), ((object) (((double) (damageModifier) )) ));
				}
				else {
					haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), ".damage"), default(haxe.lang.Null<double>).toDynamic());
				}
				
				if (( maxHpModifier > 0 )) {
					haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), ".max_hp"), ((object) (((double) (maxHpModifier) )) ));
				}
				else {
					haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), ".max_hp"), default(haxe.lang.Null<double>).toDynamic());
				}
				
			}
		}
		
		
		/// <summary>
		/// Token changes for a type, based on its dragon count plus modifier.dragonCount. With a
		/// total of 0, each held token is logged as lost and the entry is set to null, which
		/// applyChanges treats as removing all. With 1, every token of the type is re-evaluated.
		/// Any other total, negative ones included, re-evaluates only tokens carrying a min_count
		/// condition.
		/// </summary>
		public  virtual   object getDragonCountTokenChanges(string dragonTypeId, object modifier) {
			unchecked {
				object tokenChanges = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				// Example: a count of 2 plus dragonCount 1 gives 3, taking the min_count-only
				// branch; a count of 0 plus 1 gives 1 and a full re-evaluation.
				switch ((( haxe.root.globals.context.map.dragons.getCountDragonsByTypeId(dragonTypeId) + ((int) (haxe.lang.Runtime.getField_f(((object) (modifier) ), "dragonCount", 1232133564, true)) ) ))) {
					case 0:
					{
						object playerTokens = haxe.root.globals.context.storage.getProperty("tokens.tokens_list", true);
						// A type with no stored list gets an empty change map, so nothing is
						// removed or logged.
						if (haxe.root.Reflect.hasField(playerTokens, dragonTypeId)) {
							haxe.root.Array< object > tokens = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (playerTokens) ), dragonTypeId)) )) ));
							int _g = 0;
							haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
							_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokens) )) ));
							while (( _g < _g1.length )) {
								string tokenId = haxe.lang.Runtime.toString(_g1[_g]);
								int _g2 = _g++;
								// These lose entries are logged when the changes are computed.
								// When applyChanges applies the null entry, removeTokensFromPlayer
								// logs lose again for the same ids.
								haxe.root.globals.context.tracker.logDragonToken(dragonTypeId, tokenId, "lose");
							}
							
							haxe.root.Reflect.setField(((object) (tokenChanges) ), dragonTypeId, ((object) (default(object)) ));
						}
						
						break;
					}
					
					
					case 1:
					{
						tokenChanges = this.getTokenChangesEx(dragonTypeId, default(string), default(object), ((object) (modifier) ));
						break;
					}
					
					
					default:
					{
						tokenChanges = this.getTokenChangesEx(dragonTypeId, "min_count", default(object), ((object) (modifier) ));
						break;
					}
					
				}
				
				return ((object) (tokenChanges) );
			}
		}
		
		
		/// <summary>
		/// Stores the time divided by 1000 and floored under tokens.tokens_time; for example 1500
		/// becomes 1 and 999 becomes 0.
		/// </summary>
		public  virtual   void updateTokensTime(double time) {
			haxe.root.globals.context.storage.set_property("tokens.tokens_time", ((object) (System.Math.Floor(((double) (( time / ((double) (1000) ) )) ))) ));
		}
		
		
		/// <summary>
		/// Records a change of delta held tokens. It adds delta to tokens.tokens_count, stamps the
		/// time, checks both kinds of stream post, stores dragonTypeId as tokens.last_dragon_id and
		/// adds delta to tokens.new_count, clamped at 0. A zero delta returns before any of this,
		/// so last_dragon_id and the time only move on non-zero changes.
		/// </summary>
		public  virtual   void updateTokensCount(int delta, string dragonTypeId, double time) {
			unchecked {
				if (( delta == 0 )) {
					return;
				}
				
				// tryStreamCountTokenPost below receives the total as rewritten here.
				haxe.root.globals.context.storage.set_property("tokens.tokens_count", ((object) (( haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("tokens.tokens_count", true)) + delta )) ));
				this.updateTokensTime(time);
				this.tryStreamCountTokenPost(haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("tokens.tokens_count", true)));
				this.tryStreamDragonTokensPost(dragonTypeId);
				haxe.root.globals.context.storage.set_property("tokens.last_dragon_id", ((object) (dragonTypeId) ));
				// Example: new_count 2 and delta -5 give -3, stored as 0. A missing new_count
				// counts as 0.
				int _g = ( ( ( haxe.root.globals.context.storage.has_property("tokens.new_count") ) ? (haxe.lang.Runtime.toInt(haxe.root.globals.context.storage.getProperty("tokens.new_count", true))) : (0) ) + delta );
				haxe.lang.Null< int > new_count_1 = ( ( _g > 0 ) ? (new haxe.lang.Null<int>(_g, true)) : (new haxe.lang.Null<int>(0, true)) );
				haxe.root.globals.context.storage.set_property("tokens.new_count", ((object) (new_count_1.toDynamic()) ));
			}
		}
		
		
		/// <summary>
		/// Raises a publish event for each global threshold in
		/// common_data.token_stream_posts.global that currentCount has reached and that has no
		/// marker yet in tokens.stream_posts; the marker key is the threshold as a string. Example:
		/// thresholds 10 and 50 with count 12 post once for 10; a later count of 55 posts for 50
		/// only. Each post carries the current count, not the threshold.
		/// </summary>
		public  virtual   void tryStreamCountTokenPost(int currentCount) {
			unchecked {
				haxe.root.Array< int > streamGroups = ((haxe.root.Array<int>) (haxe.root.Array<object>.__hx_cast<int>(((haxe.root.Array) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"common_data", "token_stream_posts", "global"}))) )) ));
				object streamPosts = haxe.root.globals.context.storage.getProperty("tokens.stream_posts", false);
				int _g = 0;
				haxe.root.Array< int > _g1 = default(haxe.root.Array<int>);
				_g1 = haxe.root.Array<int>.__hx_cast<int>(((haxe.root.Array) (((object) (streamGroups) )) ));
				while (( _g < _g1.length )) {
					int streamCount = ((int) (_g1[_g]) );
					int _g2 = _g++;
					// Several thresholds crossed at once each raise their own post, in list order,
					// and each marker is saved before its event.
					if (( ! haxe.root.Reflect.hasField(streamPosts, haxe.root.Std.@string(((object) (streamCount) ))) && ( currentCount >= streamCount ) )) {
						haxe.root.Reflect.setField(((object) (streamPosts) ), haxe.root.Std.@string(((object) (streamCount) )), ((object) (true) ));
						haxe.root.globals.context.storage.set_property("tokens.stream_posts", ((object) (streamPosts) ));
						object postParams = default(object);
						string _g3 = haxe.root.Std.@string(((object) (currentCount) ));
						postParams = ((object) (new haxe.lang.DynamicObject(new int[]{1836776262, 2090667972}, new object[]{_g3, "stream_tokens_count"}, new int[]{}, new double[]{})) );
						haxe.root.globals.context.storage.set_event("publish", ((object) (postParams) ));
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Sum of the type's held bonus forces of bonusType, as a fraction; returns 0.0 when the
		/// type has no stored list.
		/// </summary>
		public  virtual   double getBonusModifierForDragon(string dragonTypeId, string bonusType) {
			unchecked {
				if (! haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId))) {
					return 0.0;
				}
				
				return this.getBonusModifierForTokens(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), false)) )) )), bonusType);
			}
		}
		
		
		/// <summary>
		/// For each token id, reads its bonusesID from defs. Tokens without bonusesID, and bonus
		/// ids missing from dragon_tokens.token_bonuses, are skipped. Forces of matching bonuses
		/// are summed as ints and the total is scaled by 0.01. Example: forces 10 and 25 give 35,
		/// returned as 0.35. A bonus listed on two held tokens is counted twice.
		/// </summary>
		public  virtual   double getBonusModifierForTokens(haxe.root.Array<object> tokensList, string bonusType) {
			unchecked {
				int modifier = 0;
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokensList) )) ));
				while (( _g < _g1.length )) {
					string tokenId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (( haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId, "bonusesID"})) == null )) {
						continue;
					}
					
					int _g3 = 0;
					haxe.root.Array< object > _g4 = default(haxe.root.Array<object>);
					_g4 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId})))) ))))), "bonusesID", 762491368, true)) ));
					while (( _g3 < _g4.length )) {
						string bonusId = haxe.lang.Runtime.toString(_g4[_g3]);
						int _g5 = _g3++;
						if (( haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_bonuses", bonusId})) == null )) {
							continue;
						}
						
						object bonus = global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_bonuses", bonusId})))) )));
						if (string.Equals(((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (bonus) ), "type", 1292432058, true))) ), ((object) (bonusType) ))) {
							// The force is cast to int before it is added, so a fractional force
							// loses its fraction.
							modifier += ((int) (haxe.lang.Runtime.getField_f(((object) (bonus) ), "force", 76853739, true)) );
						}
						
					}
					
				}
				
				return ( modifier * 0.01 );
			}
		}
		
		
		/// <summary>
		/// Like getBonusModifierForDragon, but returns each matching bonus force times 0.01 as its
		/// own element, in token then bonus order. Returns an empty array when the type has no
		/// stored list.
		/// </summary>
		public  virtual   haxe.root.Array<double> getBonusValuesForDragon(string dragonTypeId, string bonusType) {
			haxe.root.Array< double > result = new haxe.root.Array<double>();
			if (! haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId))) {
				return result;
			}
			
			haxe.root.Array< object > tokensList = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), true)) )) ));
			int _g = 0;
			haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
			_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokensList) )) ));
			while (( _g < _g1.length )) {
				string tokenId = haxe.lang.Runtime.toString(_g1[_g]);
				int _g2 = _g++;
				if (( haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId, "bonusesID"})) == null )) {
					continue;
				}
				
				int _g3 = 0;
				haxe.root.Array< object > _g4 = default(haxe.root.Array<object>);
				_g4 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId})))) ))))), "bonusesID", 762491368, true)) ));
				while (( _g3 < _g4.length )) {
					string bonusId = haxe.lang.Runtime.toString(_g4[_g3]);
					int _g5 = _g3++;
					if (( haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_bonuses", bonusId})) == null )) {
						continue;
					}
					
					object bonus = global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_bonuses", bonusId})))) )));
					if (string.Equals(((object) (haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (bonus) ), "type", 1292432058, true))) ), ((object) (bonusType) ))) {
						unchecked {
							// Example: a force of 20 is pushed as 0.2.
							result.push(((double) (((double) (( ((int) (haxe.lang.Runtime.getField_f(((object) (bonus) ), "force", 76853739, true)) ) * 0.01 )) )) ));
						}
					}
					
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Marks tokenId as held in map[dragonId]. It seeds the entry from storage if absent, then
		/// creates or appends to it. get is logged only when the id was not already in the entry,
		/// so ids already stored produce no log.
		/// </summary>
		public  virtual   void addTokenToChanges(string dragonId, string tokenId, object map) {
			unchecked {
				this.updateChanges(dragonId, ((object) (map) ));
				// A missing or null entry, for example one emptied by removeTokenFromChanges,
				// starts again as a single-element array.
				if (( ! haxe.root.Reflect.hasField(map, dragonId) || ( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (map) ), dragonId)) )) )) == null ) )) {
					haxe.root.Reflect.setField(((object) (map) ), dragonId, ((object) (new haxe.root.Array<object>(new object[]{((object) (tokenId) )})) ));
					haxe.root.globals.context.tracker.logDragonToken(dragonId, tokenId, "get");
				}
				else {
					if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (map) ), dragonId)) )) )).indexOf(((object) (tokenId) ), default(haxe.lang.Null<int>)) == - 1 )) {
						haxe.root.globals.context.tracker.logDragonToken(dragonId, tokenId, "get");
						((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (map) ), dragonId)) )) )).push(((object) (tokenId) ));
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Removes tokenId from map[dragonId] after seeding from storage. When the entry exists,
		/// lose is logged whether or not it contained the token, and an entry left empty becomes
		/// null. A type with neither an entry nor a stored list is left untouched.
		/// </summary>
		public  virtual   void removeTokenFromChanges(string dragonId, string tokenId, object map) {
			unchecked {
				this.updateChanges(dragonId, ((object) (map) ));
				if (( haxe.root.Reflect.hasField(map, dragonId) && ( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (map) ), dragonId)) )) )) != null ) )) {
					((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (map) ), dragonId)) )) )).@remove(((object) (tokenId) ));
					haxe.root.globals.context.tracker.logDragonToken(dragonId, tokenId, "lose");
					if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (map) ), dragonId)) )) )).length == 0 )) {
						// A null entry makes applyChanges remove every stored id for the type in
						// one call.
						haxe.root.Reflect.setField(((object) (map) ), dragonId, ((object) (default(object)) ));
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Seeds map[dragonId] from the stored list only when the key is absent, so an entry
		/// already built in the map is not overwritten. The array is placed in the map as
		/// getProperty returns it.
		/// </summary>
		public  virtual   void updateChanges(string dragonId, object map) {
			if (( ! haxe.root.Reflect.hasField(map, dragonId) && haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonId)) )) {
				haxe.root.Reflect.setField(((object) (map) ), dragonId, ((object) (((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonId), true)) )) )) )) );
			}
			
		}
		
		
		/// <summary>
		/// Brings stored tokens in line with a change map of dragon type to desired full list. A
		/// null list removes every stored id; otherwise ids in the list but not stored are added,
		/// and stored ids not in the list are removed. Example: stored [a,b] and new [b,c] add [c]
		/// and remove [a].
		/// </summary>
		public  virtual   void applyChanges(object newTokens, double time) {
			unchecked {
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (newTokens) ));
				while (( _g < _g1.length )) {
					string dragonTypeId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					haxe.root.Array< object > changedTokens = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (newTokens) ), dragonTypeId)) )) ));
					// A type without a stored list is treated as holding nothing.
					haxe.root.Array< object > playerTokens = ( haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId)) ) ? (((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), false)) )) ))) : (new haxe.root.Array<object>(new object[]{}));
					if (( changedTokens == null )) {
						// removeTokensFromPlayer throws if the type has no stored list.
						this.removeTokensFromPlayer(dragonTypeId, ((haxe.root.Array<object>) (playerTokens) ), time);
						continue;
					}
					
					haxe.root.Array< object > tokensToAdd = new haxe.root.Array<object>(new object[]{});
					int _g11 = 0;
					haxe.root.Array<object> _g21 = default(haxe.root.Array<object>);
					_g21 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (changedTokens) )) ));
					while (( _g11 < _g21.length )) {
						string tokenId = haxe.lang.Runtime.toString(_g21[_g11]);
						int _g3 = _g11++;
						if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (playerTokens) )) )).indexOf(((object) (tokenId) ), default(haxe.lang.Null<int>)) == - 1 )) {
							tokensToAdd.push(((object) (tokenId) ));
						}
						
					}
					
					haxe.root.Array< object > tokensToRemove = new haxe.root.Array<object>(new object[]{});
					int _g12 = 0;
					haxe.root.Array<object> _g22 = default(haxe.root.Array<object>);
					_g22 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (playerTokens) )) ));
					while (( _g12 < _g22.length )) {
						string tokenId1 = haxe.lang.Runtime.toString(_g22[_g12]);
						int _g31 = _g12++;
						if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (changedTokens) )) )).indexOf(((object) (tokenId1) ), default(haxe.lang.Null<int>)) == - 1 )) {
							tokensToRemove.push(((object) (tokenId1) ));
						}
						
					}
					
					// Adding runs first, so addTokensToPlayer writes the type's list before
					// removeTokensFromPlayer checks that a list exists.
					this.addTokensToPlayer(dragonTypeId, ((haxe.root.Array<object>) (tokensToAdd) ), time);
					this.removeTokensFromPlayer(dragonTypeId, ((haxe.root.Array<object>) (tokensToRemove) ), time);
				}
				
			}
		}
		
		
		/// <summary>
		/// Copies each entry of second into first, overwriting entries with the same dragon type,
		/// and returns first; first is changed in place.
		/// </summary>
		public  virtual   object overrideTokenChanges(object first, object second) {
			unchecked {
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (second) ));
				while (( _g < _g1.length )) {
					string id = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					haxe.root.Reflect.setField(((object) (first) ), id, ((object) (((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (second) ), id)) )) )) )));
				}
				
				return ((object) (first) );
			}
		}
		
		
		/// <summary>
		/// Distinct dragon type ids of the dragons in map.dragons whose state.state_id is above 1,
		/// collected as keys of a set map and returned in key order.
		/// </summary>
		public  virtual   haxe.root.Array<object> getPlayerDragons() {
			unchecked {
				object visitedDragonTypeIds = default(object);
				object tmp = new haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				visitedDragonTypeIds = ((object) (tmp) );
				object dragons = haxe.root.globals.context.storage.getProperty("map.dragons", false);
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (dragons) ));
				while (( _g < _g1.length )) {
					string id = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (( haxe.lang.Runtime.compare(((int) (haxe.lang.Runtime.getField_f(haxe.lang.Runtime.getField(((object) (haxe.root.Reflect.field(((object) (dragons) ), id))), "state", 67859985, true), "state_id", 1602706569, true)) ), 1) <= 0 )) {
						continue;
					}
					
					haxe.root.Reflect.setField(((object) (visitedDragonTypeIds) ), haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(((object) (haxe.root.Reflect.field(((object) (dragons) ), id))), "type_id", 2027188096, true)), ((object) (true) ));
				}
				
				return haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(((object) (visitedDragonTypeIds) ));
			}
		}
		
		
		/// <summary>
		/// Counts ids in changes that current does not hold. A type absent from current contributes
		/// its whole list; otherwise each id missing from current's list counts. Example: current
		/// {x:[a]} and changes {x:[a,b], y:[c]} give 1 + 1 = 2. Null or empty changes give 0.
		/// </summary>
		public  virtual   int getTokensAddedCount(object current, object changes) {
			unchecked {
				int result = 0;
				if (( ( changes == null ) || ( haxe.root.Reflect.fields(((object) (changes) )).length == 0 ) )) {
					return 0;
				}
				
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (changes) ))) ));
				while (( _g < _g1.length )) {
					string dragonId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					haxe.root.Array< object > changedTokens = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (changes) ), dragonId)) )) ));
					if (( ! haxe.root.Reflect.hasField(current, dragonId) && ( changedTokens != null ) )) {
						result += changedTokens.length;
					}
					else {
						haxe.root.Array< object > currentTokens = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (current) ), dragonId)) )) ));
						int _g3 = 0;
						haxe.root.Array<object> _g4 = default(haxe.root.Array<object>);
						_g4 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (changedTokens) )) ));
						while (( _g3 < _g4.length )) {
							string tokenId = haxe.lang.Runtime.toString(_g4[_g3]);
							int _g5 = _g3++;
							if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (currentTokens) )) )).indexOf(((object) (tokenId) ), default(haxe.lang.Null<int>)) == - 1 )) {
								result++;
							}
							
						}
						
					}
					
				}
				
				return result;
			}
		}
		
		
		/// <summary>
		/// Counts held ids that changes drops. Types in changes but not in current are skipped. A
		/// null or empty list drops all held ids; otherwise each held id missing from the list
		/// counts. Example: current {x:[a,b]} with changes {x:[b]} gives 1, and {x:null} gives 2.
		/// </summary>
		public  virtual   int getTokensLostCount(object current, object changes) {
			unchecked {
				int result = 0;
				if (( ( changes == null ) || ( haxe.root.Reflect.fields(((object) (changes) )).length == 0 ) )) {
					return 0;
				}
				
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (changes) ))) ));
				while (( _g < _g1.length )) {
					string dragonId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (! haxe.root.Reflect.hasField(current, dragonId)) {
						continue;
					}
					
					haxe.root.Array< object > currentTokens = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (current) ), dragonId)) )) ));
					haxe.root.Array< object > changedTokens = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (changes) ), dragonId)) )) ));
					if (( ( changedTokens == null ) || ( changedTokens.length == 0 ) )) {
						result += currentTokens.length;
					}
					else {
						int _g3 = 0;
						haxe.root.Array< object > _g4 = default(haxe.root.Array<object>);
						_g4 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (currentTokens) )) ));
						while (( _g3 < _g4.length )) {
							string tokenId = haxe.lang.Runtime.toString(_g4[_g3]);
							int _g5 = _g3++;
							if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (changedTokens) )) )).indexOf(((object) (tokenId) ), default(haxe.lang.Null<int>)) == - 1 )) {
								result++;
							}
							
						}
						
					}
					
				}
				
				return result;
			}
		}
		
		
		/// <summary>
		/// Appends tokenIds to the type's stored list and logs get for each. It then saves the
		/// list, updates battle modifiers and counters, and records token versions. It throws when
		/// the stored list already holds one of the ids; get entries for ids before that one are
		/// already logged by then.
		/// </summary>
		public  virtual   void addTokensToPlayer(string dragonTypeId, haxe.root.Array<object> tokenIds, double time) {
			unchecked {
				// Uses the stored list, or a new empty one when the type has none.
				haxe.root.Array< object > tokensList = ( haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId)) ) ? (((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), false)) )) ))) : (new haxe.root.Array<object>(new object[]{}));
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokenIds) )) ));
				while (( _g < _g1.length )) {
					string tokenId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (( haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId)) )) {
						if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), false)) )) )).indexOf(((object) (tokenId) ), default(haxe.lang.Null<int>)) != - 1 )) {
							throw haxe.lang.HaxeException.wrap(((object) (new haxe.root.Error(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("Player already has token \"", tokenId), "\" for dragon \""), dragonTypeId), "\""), default(string))) ));
						}
						
					}
					
					tokensList.push(((object) (tokenId) ));
					haxe.root.globals.context.tracker.logDragonToken(dragonTypeId, tokenId, "get");
				}
				
				// The list is written even when tokenIds is empty, so a type without a list gets
				// an empty one here.
				haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), ((object) (tokensList) ));
				this.updateBattleModifiers(dragonTypeId);
				mimevel.modules.DragonTokens _gthis = this;
				haxe.root.Array< object > @this = tokenIds;
				global::mimevel.modules.DragonTokens_addTokensToPlayer_1312__Fun f = default(global::mimevel.modules.DragonTokens_addTokensToPlayer_1312__Fun);
				if (( global::mimevel.modules.DragonTokens_addTokensToPlayer_1312__Fun.__hx_current != null )) {
					f = global::mimevel.modules.DragonTokens_addTokensToPlayer_1312__Fun.__hx_current;
				}
				else {
					f = new global::mimevel.modules.DragonTokens_addTokensToPlayer_1312__Fun();
					global::mimevel.modules.DragonTokens_addTokensToPlayer_1312__Fun.__hx_current = f;
				}
				
				// The filter closure returns the same value for every id: true unless
				// tokens.tokens_list has a means_of_protection entry. delta is therefore the
				// number of ids given, or 0 when that entry exists, in which case
				// updateTokensCount returns early.
				haxe.root.Array< object > f1 = @this.filter(f);
				int delta = f1.length;
				_gthis.updateTokensCount(delta, dragonTypeId, time);
				int _g3 = 0;
				haxe.root.Array< object > _g11 = default(haxe.root.Array<object>);
				_g11 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokenIds) )) ));
				while (( _g3 < _g11.length )) {
					string tokenId1 = haxe.lang.Runtime.toString(_g11[_g3]);
					int _g21 = _g3++;
					// Reads each granted token's version from defs. A version equal to 0 leaves
					// tokens.tokens_versions untouched; any other value is written under the token
					// id.
					haxe.lang.Null<int> newVersion = haxe.lang.Null<object>.ofDynamic<int>(haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId1, "version"})));
					if (haxe.lang.Runtime.eq(newVersion.toDynamic(), ((object) (0) ))) {
						continue;
					}
					
					haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("tokens.tokens_versions.", tokenId1), newVersion.toDynamic());
				}
				
			}
		}
		
		
		/// <summary>
		/// Removes tokenIds from the type's stored list. All ids are validated first: a missing
		/// list, or any id the type does not hold, throws before anything changes. Kept ids stay in
		/// order, removed ones are logged as lost, and the list is stored as null once empty.
		/// Battle modifiers, counters and versions are updated afterwards.
		/// </summary>
		public  virtual   void removeTokensFromPlayer(string dragonTypeId, haxe.root.Array<object> tokenIds, double time) {
			unchecked {
				if (! haxe.root.globals.context.storage.has_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId))) {
					throw haxe.lang.HaxeException.wrap(((object) (new haxe.root.Error(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("Player has no tokens for dragon \"", dragonTypeId), "\""), default(string))) ));
				}
				
				haxe.root.Array< object > playerTokens = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.globals.context.storage.getProperty(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), false)) )) ));
				int _g = 0;
				haxe.root.Array< object > _g1 = default(haxe.root.Array<object>);
				_g1 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokenIds) )) ));
				while (( _g < _g1.length )) {
					string tokenId = haxe.lang.Runtime.toString(_g1[_g]);
					int _g2 = _g++;
					if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (playerTokens) )) )) )).indexOf(((object) (tokenId) ), default(haxe.lang.Null<int>)) == - 1 )) {
						throw haxe.lang.HaxeException.wrap(((object) (new haxe.root.Error(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat(haxe.lang.Runtime.concat("Player does not have \"", tokenId), "\" for dragon \""), dragonTypeId), "\""), default(string))) ));
					}
					
				}
				
				haxe.root.Array< object > tokensList = new haxe.root.Array<object>(new object[]{});
				int _g3 = 0;
				haxe.root.Array<object> _g11 = default(haxe.root.Array<object>);
				_g11 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (playerTokens) )) ));
				while (( _g3 < _g11.length )) {
					string tokenId1 = haxe.lang.Runtime.toString(_g11[_g3]);
					int _g21 = _g3++;
					// Every stored entry is tested against tokenIds, so a duplicated stored id is
					// removed in all its copies.
					if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokenIds) )) )) )).indexOf(((object) (tokenId1) ), default(haxe.lang.Null<int>)) != - 1 )) {
						haxe.root.globals.context.tracker.logDragonToken(dragonTypeId, tokenId1, "lose");
					}
					else {
						tokensList.push(((object) (tokenId1) ));
					}
					
				}
				
				// An emptied list is stored as null rather than an empty array.
				haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), ( ( ( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokensList) )) )) )).length > 0 ) ? (((object) (tokensList) )) : (((object) (default(object)) )) )));
				this.updateBattleModifiers(dragonTypeId);
				mimevel.modules.DragonTokens _gthis = this;
				int delta = -1;
				haxe.root.Array< object > @this = tokenIds;
				global::mimevel.modules.DragonTokens_removeTokensFromPlayer_1373__Fun f = default(global::mimevel.modules.DragonTokens_removeTokensFromPlayer_1373__Fun);
				if (( global::mimevel.modules.DragonTokens_removeTokensFromPlayer_1373__Fun.__hx_current != null )) {
					f = global::mimevel.modules.DragonTokens_removeTokensFromPlayer_1373__Fun.__hx_current;
				}
				else {
					f = new global::mimevel.modules.DragonTokens_removeTokensFromPlayer_1373__Fun();
					global::mimevel.modules.DragonTokens_removeTokensFromPlayer_1373__Fun.__hx_current = f;
				}
				
				haxe.root.Array< object > f1 = @this.filter(f);
				// delta is minus the filtered count: -tokenIds.length, or 0 when
				// tokens.tokens_list has a means_of_protection entry, under the same closure rule
				// as in addTokensToPlayer.
				_gthis.updateTokensCount(( delta * f1.length ), dragonTypeId, time);
				// Read after this type's list was saved, so it reflects the removal.
				object tokens = haxe.root.globals.context.storage.getProperty("tokens.tokens_list", false);
				int _g4 = 0;
				haxe.root.Array< object > _g5 = default(haxe.root.Array<object>);
				_g5 = haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (((object) (tokenIds) )) ));
				while (( _g4 < _g5.length )) {
					string tokenId1 = haxe.lang.Runtime.toString(_g5[_g4]);
					int _g51 = _g4++;
					bool found = false;
					int _g52 = 0;
					haxe.root.Array< object > _g6 = default(haxe.root.Array<object>);
					_g6 = haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(((object) (tokens) ));
					while (( _g52 < _g6.length )) {
						string dragonId = haxe.lang.Runtime.toString(_g6[_g52]);
						int _g7 = _g52++;
						if (( ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.root.Reflect.field(((object) (tokens) ), dragonId)) )) )).indexOf(((object) (tokenId1) ), default(haxe.lang.Null<int>)) != - 1 )) {
							found = true;
							break;
						}
						
					}
					
					// A token's version entry is cleared only when no dragon type still holds it.
					// Example: removing t from x while y still holds t leaves tokens_versions.t in
					// place.
					if (! found) {
						haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("tokens.tokens_versions.", tokenId1), default(haxe.lang.Null<int>).toDynamic());
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Field lookup by hash for dynamic callers. Each case returns a Closure bound to this
		/// instance for the method named beside the hash, and unknown hashes go to the base class.
		/// changeTokensByBuyMapItem builds its comparator Closure with the same name and hash pair
		/// listed here.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 1600700617:
				{
					return new haxe.lang.Closure(this, "removeTokensFromPlayer", 1600700617);
				}
				
				
				case 749792951:
				{
					return new haxe.lang.Closure(this, "addTokensToPlayer", 749792951);
				}
				
				
				case 1352097179:
				{
					return new haxe.lang.Closure(this, "getTokensLostCount", 1352097179);
				}
				
				
				case 1858379935:
				{
					return new haxe.lang.Closure(this, "getTokensAddedCount", 1858379935);
				}
				
				
				case 1391649577:
				{
					return new haxe.lang.Closure(this, "getPlayerDragons", 1391649577);
				}
				
				
				case 1684162422:
				{
					return new haxe.lang.Closure(this, "overrideTokenChanges", 1684162422);
				}
				
				
				case 205126965:
				{
					return new haxe.lang.Closure(this, "applyChanges", 205126965);
				}
				
				
				case 406525434:
				{
					return new haxe.lang.Closure(this, "updateChanges", 406525434);
				}
				
				
				case 1393576612:
				{
					return new haxe.lang.Closure(this, "removeTokenFromChanges", 1393576612);
				}
				
				
				case 1338588304:
				{
					return new haxe.lang.Closure(this, "addTokenToChanges", 1338588304);
				}
				
				
				case 1904693649:
				{
					return new haxe.lang.Closure(this, "getBonusValuesForDragon", 1904693649);
				}
				
				
				case 825486467:
				{
					return new haxe.lang.Closure(this, "getBonusModifierForTokens", 825486467);
				}
				
				
				case 2132231996:
				{
					return new haxe.lang.Closure(this, "getBonusModifierForDragon", 2132231996);
				}
				
				
				case 1309354661:
				{
					return new haxe.lang.Closure(this, "tryStreamCountTokenPost", 1309354661);
				}
				
				
				case 471753612:
				{
					return new haxe.lang.Closure(this, "updateTokensCount", 471753612);
				}
				
				
				case 479237104:
				{
					return new haxe.lang.Closure(this, "updateTokensTime", 479237104);
				}
				
				
				case 1868702960:
				{
					return new haxe.lang.Closure(this, "getDragonCountTokenChanges", 1868702960);
				}
				
				
				case 611743963:
				{
					return new haxe.lang.Closure(this, "updateBattleModifiers", 611743963);
				}
				
				
				case 935783531:
				{
					return new haxe.lang.Closure(this, "getFilterResult", 935783531);
				}
				
				
				case 1016530437:
				{
					return new haxe.lang.Closure(this, "hasNoDragons", 1016530437);
				}
				
				
				case 17768372:
				{
					return new haxe.lang.Closure(this, "checkMinDragonLevelCondition", 17768372);
				}
				
				
				case 1515686619:
				{
					return new haxe.lang.Closure(this, "checkMinDragonsPvpRankCondition", 1515686619);
				}
				
				
				case 1355432091:
				{
					return new haxe.lang.Closure(this, "checkDragonHasArmorCondition", 1355432091);
				}
				
				
				case 281590754:
				{
					return new haxe.lang.Closure(this, "checkMinDragonsCountCondition", 281590754);
				}
				
				
				case 833135284:
				{
					return new haxe.lang.Closure(this, "checkMapItemCondition", 833135284);
				}
				
				
				case 1714162860:
				{
					return new haxe.lang.Closure(this, "checkConditionOnTokens", 1714162860);
				}
				
				
				case 1659557811:
				{
					return new haxe.lang.Closure(this, "checkCondition", 1659557811);
				}
				
				
				case 654452624:
				{
					return new haxe.lang.Closure(this, "checkMultipleConditions", 654452624);
				}
				
				
				case 305704826:
				{
					return new haxe.lang.Closure(this, "tokenHasCondition", 305704826);
				}
				
				
				case 943875817:
				{
					return new haxe.lang.Closure(this, "checkTokenConditions", 943875817);
				}
				
				
				case 763876758:
				{
					return new haxe.lang.Closure(this, "getDragonsByTypeId", 763876758);
				}
				
				
				case 438753619:
				{
					return new haxe.lang.Closure(this, "getTokenChangesEx", 438753619);
				}
				
				
				case 339864768:
				{
					return new haxe.lang.Closure(this, "getTokenChanges", 339864768);
				}
				
				
				case 1946792751:
				{
					return new haxe.lang.Closure(this, "getTokensToRemoveOnSellMapItem", 1946792751);
				}
				
				
				case 842790917:
				{
					return new haxe.lang.Closure(this, "getTokensWithCondition", 842790917);
				}
				
				
				case 614450855:
				{
					return new haxe.lang.Closure(this, "getActualTokenForDragon", 614450855);
				}
				
				
				case 90309374:
				{
					return new haxe.lang.Closure(this, "getTokensToAddOnBuyMapItem", 90309374);
				}
				
				
				case 1487941938:
				{
					return new haxe.lang.Closure(this, "getDragonStateTokenChanges", 1487941938);
				}
				
				
				case 391609096:
				{
					return new haxe.lang.Closure(this, "tryStreamDragonTokensPost", 391609096);
				}
				
				
				case 2040097739:
				{
					return new haxe.lang.Closure(this, "getMaxTokensCountByDragonType", 2040097739);
				}
				
				
				case 1162477904:
				{
					return new haxe.lang.Closure(this, "getTokenProgress", 1162477904);
				}
				
				
				case 1792861688:
				{
					return new haxe.lang.Closure(this, "getTokensLostOnSellDragon", 1792861688);
				}
				
				
				case 231666475:
				{
					return new haxe.lang.Closure(this, "getTokensAddedOnPlaceDragon", 231666475);
				}
				
				
				case 1338928714:
				{
					return new haxe.lang.Closure(this, "getTokensLostOnSellMapItem", 1338928714);
				}
				
				
				case 780949009:
				{
					return new haxe.lang.Closure(this, "changeTokensByChangeCountDragon", 780949009);
				}
				
				
				case 322778317:
				{
					return new haxe.lang.Closure(this, "changeTokensByChangeDragonState", 322778317);
				}
				
				
				case 2086515836:
				{
					return new haxe.lang.Closure(this, "changeTokensBySellMapItem", 2086515836);
				}
				
				
				case 202506523:
				{
					return new haxe.lang.Closure(this, "getEmptyConditionCheckModifier", 202506523);
				}
				
				
				case 643449514:
				{
					return new haxe.lang.Closure(this, "compareDragonsByWeight", 643449514);
				}
				
				
				case 1206318058:
				{
					return new haxe.lang.Closure(this, "changeTokensByBuyMapItem", 1206318058);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs) {
			switch (hash) {
				case 1600700617:
				{
					this.removeTokensFromPlayer(haxe.lang.Runtime.toString(dynargs[0]), ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[1]) )) )), ((double) (haxe.lang.Runtime.toDouble(dynargs[2])) ));
					break;
				}
				
				
				case 749792951:
				{
					this.addTokensToPlayer(haxe.lang.Runtime.toString(dynargs[0]), ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[1]) )) )), ((double) (haxe.lang.Runtime.toDouble(dynargs[2])) ));
					break;
				}
				
				
				case 1352097179:
				{
					return this.getTokensLostCount(((object) (dynargs[0]) ), ((object) (dynargs[1]) ));
				}
				
				
				case 1858379935:
				{
					return this.getTokensAddedCount(((object) (dynargs[0]) ), ((object) (dynargs[1]) ));
				}
				
				
				case 1391649577:
				{
					return this.getPlayerDragons();
				}
				
				
				case 1684162422:
				{
					return this.overrideTokenChanges(((object) (dynargs[0]) ), ((object) (dynargs[1]) ));
				}
				
				
				case 205126965:
				{
					this.applyChanges(((object) (dynargs[0]) ), ((double) (haxe.lang.Runtime.toDouble(dynargs[1])) ));
					break;
				}
				
				
				case 406525434:
				{
					this.updateChanges(haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ));
					break;
				}
				
				
				case 1393576612:
				{
					this.removeTokenFromChanges(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]), ((object) (dynargs[2]) ));
					break;
				}
				
				
				case 1338588304:
				{
					this.addTokenToChanges(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]), ((object) (dynargs[2]) ));
					break;
				}
				
				
				case 1904693649:
				{
					return this.getBonusValuesForDragon(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 825486467:
				{
					return this.getBonusModifierForTokens(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) )) )), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 2132231996:
				{
					return this.getBonusModifierForDragon(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 1309354661:
				{
					this.tryStreamCountTokenPost(((int) (haxe.lang.Runtime.toInt(dynargs[0])) ));
					break;
				}
				
				
				case 471753612:
				{
					this.updateTokensCount(((int) (haxe.lang.Runtime.toInt(dynargs[0])) ), haxe.lang.Runtime.toString(dynargs[1]), haxe.lang.Runtime.toDouble(dynargs[2]));
					break;
				}
				
				
				case 479237104:
				{
					this.updateTokensTime(haxe.lang.Runtime.toDouble(dynargs[0]));
					break;
				}
				
				
				case 1868702960:
				{
					return this.getDragonCountTokenChanges(haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ));
				}
				
				
				case 611743963:
				{
					this.updateBattleModifiers(haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 935783531:
				{
					return this.getFilterResult(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), haxe.lang.Runtime.toString(dynargs[2]));
				}
				
				
				case 1016530437:
				{
					return this.hasNoDragons(((object) (dynargs[0]) ));
				}
				
				
				case 17768372:
				{
					return this.checkMinDragonLevelCondition(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ));
				}
				
				
				case 1515686619:
				{
					return this.checkMinDragonsPvpRankCondition(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ));
				}
				
				
				case 1355432091:
				{
					return this.checkDragonHasArmorCondition(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ));
				}
				
				
				case 281590754:
				{
					return this.checkMinDragonsCountCondition(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ));
				}
				
				
				case 833135284:
				{
					return this.checkMapItemCondition(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ));
				}
				
				
				case 1714162860:
				{
					return this.checkConditionOnTokens(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((object) (dynargs[2]) ));
				}
				
				
				case 1659557811:
				{
					return this.checkCondition(haxe.lang.Runtime.toString(dynargs[0]), ((object) (dynargs[1]) ));
				}
				
				
				case 654452624:
				{
					return this.checkMultipleConditions(haxe.lang.Runtime.toString(dynargs[0]), ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[1]) )) )), ((object) (dynargs[2]) ));
				}
				
				
				case 305704826:
				{
					return this.tokenHasCondition(((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[0]) )) )), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 943875817:
				{
					return this.checkTokenConditions(haxe.lang.Runtime.toString(dynargs[0]), ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (dynargs[1]) )) )), ((object) (dynargs[2]) ));
				}
				
				
				case 763876758:
				{
					return this.getDragonsByTypeId(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 438753619:
				{
					return this.getTokenChangesEx(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]), ((object) (dynargs[2]) ), ((object) (dynargs[3]) ));
				}
				
				
				case 339864768:
				{
					return this.getTokenChanges(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 1946792751:
				{
					return this.getTokensToRemoveOnSellMapItem(haxe.lang.Runtime.toString(dynargs[0]), ((int) (haxe.lang.Runtime.toInt(dynargs[1])) ));
				}
				
				
				case 842790917:
				{
					return this.getTokensWithCondition(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 614450855:
				{
					return this.getActualTokenForDragon(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 90309374:
				{
					return this.getTokensToAddOnBuyMapItem(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1487941938:
				{
					return this.getDragonStateTokenChanges(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 391609096:
				{
					this.tryStreamDragonTokensPost(haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 2040097739:
				{
					return this.getMaxTokensCountByDragonType(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1162477904:
				{
					return this.getTokenProgress(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 1792861688:
				{
					return this.getTokensLostOnSellDragon(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 231666475:
				{
					return this.getTokensAddedOnPlaceDragon(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1338928714:
				{
					return this.getTokensLostOnSellMapItem(haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 780949009:
				{
					this.changeTokensByChangeCountDragon(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 322778317:
				{
					this.changeTokensByChangeDragonState(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]), haxe.lang.Runtime.toDouble(dynargs[2]));
					break;
				}
				
				
				case 2086515836:
				{
					this.changeTokensBySellMapItem(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 202506523:
				{
					return this.getEmptyConditionCheckModifier();
				}
				
				
				case 643449514:
				{
					return this.compareDragonsByWeight(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 1206318058:
				{
					this.changeTokensByBuyMapItem(haxe.lang.Runtime.toString(dynargs[0]), haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			// Result for every void method called through this switch.
			return default(object);
		}
		
	}
}


namespace mimevel.modules {
	/// <summary>
	/// Filter predicate that addTokensToPlayer uses to count ids toward the token total. One shared
	/// instance is kept in __hx_current and created on first use.
	/// </summary>
	public sealed class DragonTokens_addTokensToPlayer_1312__Fun : haxe.lang.Function {
		
		/// <summary>
		/// Shared instance, created by addTokensToPlayer when null and reused on later calls.
		/// </summary>
		public static  mimevel.modules.DragonTokens_addTokensToPlayer_1312__Fun __hx_current;
		
		public DragonTokens_addTokensToPlayer_1312__Fun() : base(1, 1) {
		}
		
		
		/// <summary>
		/// The id is taken from the float slot when the dynamic slot is undefined. The result
		/// depends only on whether tokens.tokens_list has a means_of_protection entry: false then,
		/// true otherwise, whatever the id.
		/// </summary>
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			unchecked {
				string tokenId = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (haxe.lang.Runtime.toString(__fn_float1)) : (haxe.lang.Runtime.toString(__fn_dyn1)));
				return ! haxe.lang.Runtime.slowHasField(haxe.root.globals.context.storage.getProperty("tokens.tokens_list", true), "means_of_protection");
			}
		}
		
	}
}


namespace mimevel.modules {
	/// <summary>
	/// Filter predicate that removeTokensFromPlayer uses to size the negative delta; one shared
	/// instance is cached in __hx_current.
	/// </summary>
	public sealed class DragonTokens_removeTokensFromPlayer_1373__Fun : haxe.lang.Function {
		
		/// <summary>
		/// Shared instance, created by removeTokensFromPlayer when null and reused afterwards.
		/// </summary>
		public static  mimevel.modules.DragonTokens_removeTokensFromPlayer_1373__Fun __hx_current;
		
		public DragonTokens_removeTokensFromPlayer_1373__Fun() : base(1, 1) {
		}
		
		
		/// <summary>
		/// Returns the same value for every id: false when tokens.tokens_list has a
		/// means_of_protection entry, true otherwise.
		/// </summary>
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			unchecked {
				string tokenId = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (haxe.lang.Runtime.toString(__fn_float1)) : (haxe.lang.Runtime.toString(__fn_dyn1)));
				return ! haxe.lang.Runtime.slowHasField(haxe.root.globals.context.storage.getProperty("tokens.tokens_list", true), "means_of_protection");
			}
		}
		
	}
}


namespace mimevel.modules {
	/// <summary>
	/// Maps a condition id to its entry in the captured conditions map. getTokenProgress uses it,
	/// and so does the filter closure of getActualTokenForDragon.
	/// </summary>
	public sealed class DragonTokens_getTokenProgress_133__Fun : haxe.lang.Function {
		
		/// <summary>
		/// The token_conditions map supplied by the creator; lookups read it by condition id.
		/// </summary>
		public   object conditions;
		
		public DragonTokens_getTokenProgress_133__Fun(object conditions) : base(1, 1) {
			this.conditions = conditions;
		}
		
		
		/// <summary>
		/// An id missing from the map yields null.
		/// </summary>
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			unchecked {
				string conditionId = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (haxe.lang.Runtime.toString(__fn_float1)) : (haxe.lang.Runtime.toString(__fn_dyn1)));
				return haxe.root.Reflect.field(((object) (this.conditions) ), conditionId);
			}
		}
		
	}
}


namespace mimevel.modules {
	/// <summary>
	/// Maps a condition id to its entry in the captured map. getTokensToAddOnBuyMapItem passes the
	/// whole token_conditions map as itemConditions, so every condition of a token resolves, not
	/// only the collected map_item ones.
	/// </summary>
	public sealed class DragonTokens_getTokensToAddOnBuyMapItem_335__Fun : haxe.lang.Function {
		
		public   object itemConditions;
		
		public DragonTokens_getTokensToAddOnBuyMapItem_335__Fun(object itemConditions) : base(1, 1) {
			this.itemConditions = itemConditions;
		}
		
		
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			string conditionId = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (haxe.lang.Runtime.toString(__fn_float1)) : (haxe.lang.Runtime.toString(__fn_dyn1)));
			return haxe.root.Reflect.field(((object) (this.itemConditions) ), conditionId);
		}
		
	}
}


namespace mimevel.modules {
	/// <summary>
	/// Filter predicate for getActualTokenForDragon: true when the token's conditions all pass for
	/// dragonTypeId with a neutral modifier.
	/// </summary>
	public sealed class DragonTokens_getActualTokenForDragon_386__Fun : haxe.lang.Function {
		
		public DragonTokens_getActualTokenForDragon_386__Fun(string dragonTypeId, mimevel.modules.DragonTokens owner) : base(1, 1) {
			this.dragonTypeId = dragonTypeId;
			this.owner = owner;
		}
		
		
		/// <summary>
		/// Re-reads the token definition by id, maps its condition ids through a getTokenProgress
		/// mapper over token_conditions, and delegates the decision to owner.checkTokenConditions.
		/// </summary>
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			unchecked {
				string tokenId = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (haxe.lang.Runtime.toString(__fn_float1)) : (haxe.lang.Runtime.toString(__fn_dyn1)));
				object token = global::haxe.root.CopyObject.copyObject<object>(((object) (((object) (haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "tokens", "tokens", tokenId})))) )));
				object conditions = haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_conditions"}));
				haxe.root.Array< object > tokenConditions = ((haxe.root.Array<object>) (haxe.root.Array<object>.__hx_cast<object>(((haxe.root.Array) (haxe.lang.Runtime.getField(((object) (token) ), "conditionsID", 1328499795, true)) )) )).map<object>(new global::mimevel.modules.DragonTokens_getTokenProgress_133__Fun(((object) (conditions) )));
				object checkModifier = new haxe.lang.DynamicObject(new int[]{2066641920}, new object[]{string.Empty}, new int[]{1232133564}, new double[]{((double) (0) )});
				return this.owner.checkTokenConditions(((string) (this.dragonTypeId) ), ((haxe.root.Array<object>) (tokenConditions) ), ((object) (checkModifier) ));
			}
		}
		
		
		/// <summary>
		/// Dragon type being evaluated, fixed when the predicate is built.
		/// </summary>
		public  string dragonTypeId;
		
		/// <summary>
		/// Instance whose checkTokenConditions performs the check.
		/// </summary>
		public  mimevel.modules.DragonTokens owner;
	}
}


namespace mimevel.modules {
	/// <summary>
	/// Maps a condition id to its token_conditions entry through defs.searchProperty;
	/// getTokensToRemoveOnSellMapItem builds one per marked token.
	/// </summary>
	public sealed class DragonTokens_getTokensToRemoveOnSellMapItem_465__Fun : haxe.lang.Function {
		
		public static  mimevel.modules.DragonTokens_getTokensToRemoveOnSellMapItem_465__Fun __hx_current;
		
		public DragonTokens_getTokensToRemoveOnSellMapItem_465__Fun() : base(1, 1) {
		}
		
		
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			unchecked {
				string conditionId = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (haxe.lang.Runtime.toString(__fn_float1)) : (haxe.lang.Runtime.toString(__fn_dyn1)));
				// An id with no token_conditions entry resolves to whatever searchProperty returns
				// for a missing path.
				return haxe.root.globals.context.defs.searchProperty(new haxe.root.Array<object>(new object[]{"dragon_tokens", "token_conditions", conditionId}));
			}
		}
		
	}
}


namespace mimevel.modules {
	/// <summary>
	/// Maps a condition id to its entry in the conditions map copied by getTokenChangesEx.
	/// </summary>
	public sealed class DragonTokens_getTokenChangesEx_528__Fun : haxe.lang.Function {
		
		public   object conditions;
		
		public DragonTokens_getTokenChangesEx_528__Fun(object conditions) : base(1, 1) {
			this.conditions = conditions;
		}
		
		
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			string conditionId = (( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (haxe.lang.Runtime.toString(__fn_float1)) : (haxe.lang.Runtime.toString(__fn_dyn1)));
			// An id missing from the copied map yields null.
			return haxe.root.Reflect.field(((object) (this.conditions) ), conditionId);
		}
		
	}
}
