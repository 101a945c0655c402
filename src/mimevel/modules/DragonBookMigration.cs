/*
 * Rebuilds the player's dragon token state in storage from the token definitions and the dragons
 * on the map. migrateTokenToState first resets the token keys and records the current time, then
 * goes over each distinct dragon type. For each type it evaluates every token whose group contains
 * that type against the token's conditions. The add or remove decisions are gathered per dragon
 * type in a changes map, written to tokens.tokens_list, and followed by a rebuild of battle
 * modifiers and a recount of visible tokens. Condition checks return result objects with
 * conditionOk, isFilter and dragons fields. A filtering check narrows the dragons map that the
 * next condition in a chain receives.
 */
namespace mimevel.modules {
	public class DragonBookMigration : global::haxe.lang.HxObject {
		
		public DragonBookMigration(global::haxe.lang.EmptyObject empty) {
			unchecked {
			}
			
			
		}
		
		
		public DragonBookMigration() {
			unchecked {
				global::mimevel.modules.DragonBookMigration.__hx_ctor_mimevel_modules_DragonBookMigration(this);
			}
			
			
		}
		
		
		public static   void __hx_ctor_mimevel_modules_DragonBookMigration(global::mimevel.modules.DragonBookMigration __hx_this) {
			unchecked {
			}
			
			
		}
		
		
		/// <summary>
		/// The environment reset must come first: it empties tokens_list and sets tokens_count to
		/// 0, and the checks that follow build on that state.
		/// </summary>
		public static   void migrateTokenToState() {
			unchecked {
				global::mimevel.modules.DragonBookMigration.checkAndUpdatePlayerTokens(global::mimevel.modules.DragonBookMigration.createTokensEnv());
			}
		}
		
		
		/// <summary>
		/// Empties the three token maps, stamps the token time through the tokens module, zeroes
		/// the count and clears the last dragon ID. It returns the environment time it read, so
		/// every later step stores the same time.
		/// </summary>
		public static   double createTokensEnv() {
			unchecked {
				global::haxe.root.globals.context.storage.set_property("tokens.stream_posts", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
				global::haxe.root.globals.context.storage.set_property("tokens.tokens_list", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
				global::haxe.root.globals.context.storage.set_property("tokens.tokens_versions", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
				double realTime = ((double) (((double) (global::haxe.root.globals.context.env.getTime()) )) );
				global::haxe.root.globals.context.tokens.updateTokensTime(realTime);
				global::haxe.root.globals.context.storage.set_property("tokens.tokens_count", ((object) (0) ));
				global::haxe.root.globals.context.storage.set_property("tokens.last_dragon_id", string.Empty);
				return ((double) (((double) (realTime) )) );
			}
		}
		
		
		/// <summary>
		/// Applies token changes once per distinct dragon type. It then stores the balance version
		/// from the definitions, and the definition version of each token now held by any dragon
		/// under tokens.tokens_versions.&lt;tokenId&gt;.
		/// </summary>
		public static   void checkAndUpdatePlayerTokens(double time) {
			unchecked {
				global::haxe.root.Array<object> dragons = global::mimevel.modules.DragonBookMigration.getPlayerDragons();
				{
					int _g = 0;
					while (( _g < dragons.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( dragons[_g] ));
						_g++;
						global::mimevel.modules.DragonBookMigration.checkAndUpdateTokensByDragonId(dragonId, time);
					}
					
				}
				
				global::haxe.root.globals.context.storage.set_property("tokens.tokens_balance_version", global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("tokens") ), ((string) ("version") )})));
				object list = global::haxe.root.globals.context.storage.getProperty("tokens.tokens_list", false);
				{
					int _g1 = 0;
					global::haxe.root.Array<object> _g2 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(list)) );
					while (( _g1 < _g2.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( _g2[_g1] ));
						_g1++;
						{
							int _g11 = 0;
							global::haxe.root.Array<object> _g21 = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(list, ((string) (dragonId) ))))) ));
							while (( _g11 < _g21.length )) {
								string tokenId = global::haxe.lang.Runtime.toString(( _g21[_g11] ));
								_g11++;
								global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("tokens.tokens_versions.", tokenId), global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("tokens") ), ((string) ("tokens") ), tokenId, ((string) ("version") )})));
							}
							
						}
						
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Computes the token changes for one dragon type and writes them to storage at once. The
		/// next type's computation therefore sees this type's stored list.
		/// </summary>
		public static   void checkAndUpdateTokensByDragonId(string dragonId, double time) {
			unchecked {
				global::mimevel.modules.DragonBookMigration.applyChanges(global::mimevel.modules.DragonBookMigration.getDragonStateTokenChangesWithTokens(dragonId), time);
			}
		}
		
		
		/// <summary>
		/// Returns a map from dragon type ID to its token ID list. Only tokens whose dragon group
		/// lists this type are considered. Each considered token is added when its conditions hold
		/// and removed otherwise.
		/// </summary>
		public static   object getDragonStateTokenChangesWithTokens(string dragonTypeId) {
			unchecked {
				object changes = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				object tokenDefs = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("tokens") ), ((string) ("tokens") )}));
				object groupDefs = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("dragon_group") )}));
				object conditionDefs = global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("token_conditions") )}));
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(tokenDefs)) );
					while (( _g < _g1.length )) {
						string tokenTypeID = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						object tokenDefinition = global::haxe.root.Reflect.@field(tokenDefs, ((string) (tokenTypeID) ));
						object groupDefinition = global::haxe.root.Reflect.@field(groupDefs, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(tokenDefinition, "dragonGroupID", 391048967, true)));
						// A token whose group is not defined gets no dragon list, so the check
						// below skips it.
						global::haxe.root.Array<object> groupDragons = ( ( groupDefinition == null ) ? default(global::haxe.root.Array<object>) : ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(groupDefinition, "dragonsID", 28270299, true)))) )) );
						if (( ( groupDragons == null ) || ( groupDragons.indexOf(dragonTypeId, default(global::haxe.lang.Null<int>)) == -1 ) )) {
							continue;
						}
						
						// The token's condition IDs are turned into condition definitions before
						// they are checked.
						if (global::mimevel.modules.DragonBookMigration.checkTokenConditions(dragonTypeId, ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(tokenDefinition, "conditionsID", 1328499795, true)))) )).map<object>(new global::mimevel.modules.DragonBookMigration_getDragonStateTokenChangesWithTokens_163__Fun(conditionDefs)))) {
							global::mimevel.modules.DragonBookMigration.addTokenToChanges(dragonTypeId, tokenTypeID, changes);
						}
						else {
							global::mimevel.modules.DragonBookMigration.removeTokenFromChanges(dragonTypeId, tokenTypeID, changes);
						}
						
					}
					
				}
				
				return changes;
			}
		}
		
		
		/// <summary>
		/// With exactly one condition the dragons of this type are checked against it directly.
		/// Otherwise the conditions are chained so that each one sees the dragons left by the one
		/// before.
		/// </summary>
		public static   bool checkTokenConditions(string dragonTypeId, global::haxe.root.Array<object> conditions) {
			unchecked {
				bool check = default(bool);
				if (( conditions.length == 1 )) {
					object dragons = global::mimevel.modules.DragonBookMigration.getDragonsByTypeId(dragonTypeId);
					check = global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(global::mimevel.modules.DragonBookMigration.checkConditionOnTokens(( conditions[0] ), dragons), "conditionOk", 1614154647, true));
				}
				else {
					check = global::mimevel.modules.DragonBookMigration.checkMultipleConditions(dragonTypeId, ((global::haxe.root.Array<object>) (conditions) ));
				}
				
				return check;
			}
		}
		
		
		/// <summary>
		/// Reads the type index map.item_type_index.&lt;type&gt;, a map of dragon ID to a flag, and
		/// loads map.dragons.&lt;id&gt; for each ID flagged true. With no index an empty map is
		/// returned, and with it the filtering checks report failure.
		/// </summary>
		public static   object getDragonsByTypeId(string dragonTypeId) {
			unchecked {
				if (! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.item_type_index.", dragonTypeId))) ) {
					return new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				}
				
				object typeIndex = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.item_type_index.", dragonTypeId), false);
				object filteredDragons = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				global::haxe.root.Array<object> itemsType = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, bool>(typeIndex)) );
				{
					int _g = 0;
					while (( _g < itemsType.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( itemsType[_g] ));
						_g++;
						if (! (global::haxe.lang.Runtime.toBool(global::haxe.root.Reflect.@field(typeIndex, dragonId))) ) {
							continue;
						}
						
						global::haxe.root.Reflect.setField(filteredDragons, ((string) (dragonId) ), global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", dragonId), false));
					}
					
				}
				
				return filteredDragons;
			}
		}
		
		
		/// <summary>
		/// Dispatches on the condition's type. An unknown type returns null.
		/// </summary>
		public static   object checkConditionOnTokens(object condition, object filteredDragons) {
			unchecked {
				switch (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(condition, "type", 1292432058, true))) {
					case "has_armor":
					{
						return global::mimevel.modules.DragonBookMigration.checkDragonHasArmorCondition(condition, filteredDragons);
					}
					
					
					case "map_item":
					{
						return global::mimevel.modules.DragonBookMigration.checkMapItemCondition(condition, filteredDragons);
					}
					
					
					case "min_count":
					{
						return global::mimevel.modules.DragonBookMigration.checkMinDragonsCountCondition(condition, filteredDragons);
					}
					
					
					case "min_level":
					{
						return global::mimevel.modules.DragonBookMigration.checkMinDragonLevelCondition(condition, filteredDragons);
					}
					
					
					case "min_pvp_rank":
					{
						return global::mimevel.modules.DragonBookMigration.checkMinDragonsPvpRankCondition(condition, filteredDragons);
					}
					
					
					default:
					{
						return default(object);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Passes when the number of dragons handed in is at least the condition's count. Example:
		/// 2 dragons with count 3 fails. The dragons map is handed on unchanged.
		/// </summary>
		public static   object checkMinDragonsCountCondition(object condition, object sourceDragons) {
			unchecked {
				object result = new global::haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{false, false, sourceDragons}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )});
				global::haxe.lang.Runtime.setField(result, "conditionOk", 1614154647, ((object) ((global::haxe.lang.Runtime.compare(((object) (global::haxe.root.Reflect.fields(sourceDragons).length) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(condition, "count", 1248019663, true)) )) )) >= 0)) ));
				return result;
			}
		}
		
		
		/// <summary>
		/// Counts map items whose type is the condition's targetID and passes when that number is
		/// at least count. The dragons are not tested but are handed on to the next condition.
		/// </summary>
		public static   object checkMapItemCondition(object condition, object sourceDragons) {
			unchecked {
				object result = new global::haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{false, false, sourceDragons}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )});
				global::haxe.lang.Runtime.setField(result, "conditionOk", 1614154647, ((object) ((global::haxe.lang.Runtime.compare(((object) (global::haxe.root.globals.context.map.items.getItemsByType(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(condition, "targetID", 1384999276, true))).length) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(condition, "count", 1248019663, true)) )) )) >= 0)) ));
				return result;
			}
		}
		
		
		/// <summary>
		/// Keeps only the dragons whose level is at least the condition's count field, which serves
		/// as the minimum level here. It passes only when every dragon handed in was kept.
		/// </summary>
		public static   object checkMinDragonLevelCondition(object condition, object sourceDragons) {
			unchecked {
				object result = default(object);
				object filteredDragons = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				result = new global::haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{true, false, filteredDragons}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )});
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(sourceDragons)) );
					while (( _g < _g1.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						object dragon = global::haxe.root.Reflect.@field(sourceDragons, ((string) (dragonId) ));
						if (( global::haxe.root.globals.context.map.dragons.get_level(((object) (dragon) )) >= global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(condition, "count", 1248019663, true)) )) {
							global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(result, "dragons", 1901682432, true), ((string) (dragonId) ), dragon);
						}
						
					}
					
				}
				
				global::haxe.lang.Runtime.setField(result, "conditionOk", 1614154647, ((object) (global::mimevel.modules.DragonBookMigration.getFilterResult(sourceDragons, global::haxe.lang.Runtime.getField(result, "dragons", 1901682432, true))) ));
				return result;
			}
		}
		
		
		/// <summary>
		/// True only when the source is not empty and the filter kept all of it. Examples: 3 in and
		/// 3 kept gives true, 3 in and 2 kept gives false, 0 in gives false.
		/// </summary>
		public static   bool getFilterResult(object source, object result) {
			unchecked {
				int sourceCount = global::haxe.root.Reflect.fields(source).length;
				int targetCount = global::haxe.root.Reflect.fields(result).length;
				if (( sourceCount > 0 )) {
					return ( sourceCount == targetCount );
				}
				
				return false;
			}
		}
		
		
		/// <summary>
		/// Keeps the dragons whose rank, worked out from their victory count, is at least the
		/// condition's count. Dragons with no stored victory_count are dropped. The presence test
		/// reads storage, while the count itself comes from the loaded dragon object.
		/// </summary>
		public static   object checkMinDragonsPvpRankCondition(object condition, object sourceDragons) {
			unchecked {
				object result = default(object);
				object filteredDragons = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				result = new global::haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{true, false, filteredDragons}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )});
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(sourceDragons)) );
					while (( _g < _g1.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						object dragon = global::haxe.root.Reflect.@field(sourceDragons, ((string) (dragonId) ));
						if (( global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", dragonId), ".victory_count")) && ( global::haxe.root.globals.context.map.dragons.calculateDragonRank(global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(dragon, "victory_count", 1930600802, true))) >= global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(condition, "count", 1248019663, true)) ) )) {
							global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(result, "dragons", 1901682432, true), ((string) (dragonId) ), dragon);
						}
						
					}
					
				}
				
				global::haxe.lang.Runtime.setField(result, "conditionOk", 1614154647, ((object) (global::mimevel.modules.DragonBookMigration.getFilterResult(sourceDragons, global::haxe.lang.Runtime.getField(result, "dragons", 1901682432, true))) ));
				return result;
			}
		}
		
		
		/// <summary>
		/// Keeps the dragons that have an armor_id field. It passes only when all of them do.
		/// </summary>
		public static   object checkDragonHasArmorCondition(object condition, object sourceDragons) {
			unchecked {
				object result = default(object);
				object filteredDragons = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				result = new global::haxe.lang.DynamicObject(new int[]{1570683714, 1614154647, 1901682432}, new object[]{true, false, filteredDragons}, new int[]{285460962, 1359231595}, new double[]{((double) (0) ), ((double) (0) )});
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(sourceDragons)) );
					while (( _g < _g1.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						object dragon = global::haxe.root.Reflect.@field(sourceDragons, ((string) (dragonId) ));
						if (global::haxe.root.Reflect.hasField(dragon, ((string) ("armor_id") ))) {
							global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(result, "dragons", 1901682432, true), ((string) (dragonId) ), dragon);
						}
						
					}
					
				}
				
				global::haxe.lang.Runtime.setField(result, "conditionOk", 1614154647, ((object) (global::mimevel.modules.DragonBookMigration.getFilterResult(sourceDragons, global::haxe.lang.Runtime.getField(result, "dragons", 1901682432, true))) ));
				return result;
			}
		}
		
		
		/// <summary>
		/// Runs the conditions in order, each on the dragons map returned by the previous one. A
		/// filtering result that leaves no dragons fails the whole chain at once. A filtering
		/// result that is last decides the outcome by its conditionOk. A filtering result in the
		/// middle passes its narrowed set on even if its own conditionOk is false. A non-filtering
		/// result fails the chain only through conditionOk. If no branch returns, the chain passes.
		/// </summary>
		public static   bool checkMultipleConditions(string dragonTypeId, global::haxe.root.Array<object> conditions) {
			unchecked {
				int iteration = 0;
				object sourceDragons = global::mimevel.modules.DragonBookMigration.getDragonsByTypeId(dragonTypeId);
				{
					int _g = 0;
					while (( _g < conditions.length )) {
						object conditionID = ( conditions[_g] );
						_g++;
						object checkResult = global::mimevel.modules.DragonBookMigration.checkConditionOnTokens(conditionID, ((object) (sourceDragons) ));
						// iteration counts up together with _g, so this tells whether the current
						// condition is the final one.
						bool isLastIteration = ( iteration == ( conditions.length - 1 ) );
						sourceDragons = global::haxe.lang.Runtime.getField(checkResult, "dragons", 1901682432, true);
						if (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(checkResult, "isFilter", 1570683714, true))) {
							if (( ( global::haxe.lang.Runtime.getField(checkResult, "dragons", 1901682432, true) == null ) || (global::haxe.root.Reflect.fields(global::haxe.lang.Runtime.getField(checkResult, "dragons", 1901682432, true)).length == 0) )) {
								return false;
							}
							
							if (isLastIteration) {
								return global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(checkResult, "conditionOk", 1614154647, true));
							}
							
						}
						else if (! (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(checkResult, "conditionOk", 1614154647, true))) ) {
							return false;
						}
						
						iteration++;
					}
					
				}
				
				return true;
			}
		}
		
		
		/// <summary>
		/// Seeds the dragon's entry from the stored list first, so a new token is appended to what
		/// the dragon already holds. A token already in the list is not added twice.
		/// </summary>
		public static   void addTokenToChanges(string dragonId, string tokenId, object map) {
			unchecked {
				global::mimevel.modules.DragonBookMigration.updateChanges(dragonId, map);
				if (( ! (global::haxe.root.Reflect.hasField(map, ((string) (dragonId) ))) || ( ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(map, ((string) (dragonId) ))))) )) == default(global::haxe.root.Array<object>)) )) {
					global::haxe.root.Reflect.setField(map, ((string) (dragonId) ), new global::haxe.root.Array<object>(new object[]{((string) (tokenId) )}));
				}
				else if (( ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(map, ((string) (dragonId) ))))) )).indexOf(tokenId, default(global::haxe.lang.Null<int>)) == -1 )) {
					((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(map, ((string) (dragonId) ))))) )).push(((string) (tokenId) ));
				}
				
			}
		}
		
		
		/// <summary>
		/// After seeding from storage, takes the token out of the list. A list left empty is
		/// replaced by null, so the write in applyChanges clears that dragon's stored list.
		/// </summary>
		public static   void removeTokenFromChanges(string dragonId, string tokenId, object map) {
			unchecked {
				global::mimevel.modules.DragonBookMigration.updateChanges(dragonId, map);
				if (( global::haxe.root.Reflect.hasField(map, ((string) (dragonId) )) && ( ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(map, ((string) (dragonId) ))))) )) != default(global::haxe.root.Array<object>)) )) {
					((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(map, ((string) (dragonId) ))))) )).@remove(tokenId);
					if (( ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(map, ((string) (dragonId) ))))) )).length == 0 )) {
						global::haxe.root.Reflect.setField(map, ((string) (dragonId) ), default(object));
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Copies the stored token list into the changes map only when the map has no entry yet for
		/// this dragon. Earlier changes made in the same pass are therefore not overwritten.
		/// </summary>
		public static   void updateChanges(string dragonId, object map) {
			unchecked {
				if (( ! (global::haxe.root.Reflect.hasField(map, ((string) (dragonId) ))) && global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("tokens.tokens_list.", dragonId)) )) {
					global::haxe.root.Reflect.setField(map, ((string) (dragonId) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("tokens.tokens_list.", dragonId), true)))) )));
				}
				
			}
		}
		
		
		/// <summary>
		/// An empty changes map returns early, so neither the count nor the time is touched.
		/// Otherwise each dragon's list is written and its battle modifiers are rebuilt from that
		/// list, then the total is recounted once.
		/// </summary>
		public static   void applyChanges(object changes, double time) {
			unchecked {
				if (( global::haxe.root.Reflect.fields(changes).length == 0 )) {
					return;
				}
				
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(changes)) );
					while (( _g < _g1.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("tokens.tokens_list.", dragonId), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(changes, ((string) (dragonId) ))))) )));
						global::mimevel.modules.DragonBookMigration.updateBattleModifiers(dragonId);
					}
					
				}
				
				global::mimevel.modules.DragonBookMigration.updateTokensCount(time);
			}
		}
		
		
		/// <summary>
		/// Counts the non-hidden tokens across all dragons. Example: {a: [t1, t2], b: [t3]} with t2
		/// hidden gives 2. The token time is refreshed only when the total differs from the stored
		/// count, while tokens.new_count is written every time.
		/// </summary>
		public static   void updateTokensCount(double time) {
			unchecked {
				object playerTokens = global::haxe.root.globals.context.storage.getProperty("tokens.tokens_list", true);
				int count = 0;
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(playerTokens)) );
					while (( _g < _g1.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						count += global::mimevel.modules.DragonBookMigration.countWithoutHiddenTokens(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(playerTokens, ((string) (dragonId) ))))) )));
					}
					
				}
				
				int oldCount = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("tokens.tokens_count", true));
				if (( count != oldCount )) {
					global::haxe.root.globals.context.storage.set_property("tokens.tokens_count", ((object) (count) ));
					global::mimevel.modules.DragonBookMigration.updateTokensTime(time);
				}
				
				global::haxe.root.globals.context.storage.set_property("tokens.new_count", ((object) (count) ));
			}
		}
		
		
		/// <summary>
		/// The filter function object is created once and cached in a static field, and later calls
		/// reuse it.
		/// </summary>
		public static   int countWithoutHiddenTokens(global::haxe.root.Array<object> tokens) {
			unchecked {
				global::mimevel.modules.DragonBookMigration_countWithoutHiddenTokens_464__Fun filterFn;
				if (( global::mimevel.modules.DragonBookMigration_countWithoutHiddenTokens_464__Fun.__hx_current != null )) {
					filterFn = global::mimevel.modules.DragonBookMigration_countWithoutHiddenTokens_464__Fun.__hx_current;
				}
				else {
					filterFn = new global::mimevel.modules.DragonBookMigration_countWithoutHiddenTokens_464__Fun();
					global::mimevel.modules.DragonBookMigration_countWithoutHiddenTokens_464__Fun.__hx_current = filterFn;
				}
				
				return ((global::haxe.root.Array<object>) (tokens) ).filter(filterFn).length;
			}
		}
		
		
		/// <summary>
		/// The time is in milliseconds and is stored as whole seconds, so 12345 becomes 12.
		/// </summary>
		public static   void updateTokensTime(double time) {
			unchecked {
				global::haxe.root.globals.context.storage.set_property("tokens.tokens_time", ((object) (global::System.Math.Floor(( time / 1000.0 ))) ));
			}
		}
		
		
		/// <summary>
		/// Stores the damage and max HP bonus fractions under tokens.battle_mods.&lt;type&gt;. The
		/// parent map is created first if it is missing. When neither bonus is positive the whole
		/// entry is cleared; otherwise a bonus that is not positive is written as null.
		/// </summary>
		public static   void updateBattleModifiers(string dragonTypeId) {
			unchecked {
				if (( ! (global::haxe.root.globals.context.storage.has_property("tokens.battle_mods")) )) {
					global::haxe.root.globals.context.storage.set_property("tokens.battle_mods", new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
				}
				
				double bonusDamagePercent = global::mimevel.modules.DragonBookMigration.getBonusModifierForDragon(dragonTypeId, global::mimevel.modules.DragonBookMigration.BONUS_DAMAGE);
				double bonusHpPercent = global::mimevel.modules.DragonBookMigration.getBonusModifierForDragon(dragonTypeId, global::mimevel.modules.DragonBookMigration.BONUS_MAX_HP);
				if (( ( bonusDamagePercent <= ((double) (0) ) ) && ( bonusHpPercent <= ((double) (0) ) ) )) {
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), default(object));
					return;
				}
				
				if (( bonusDamagePercent > ((double) (0) ) )) {
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), ".damage"), ((double) (bonusDamagePercent) ));
				}
				else {
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), ".damage"), default(global::haxe.lang.Null<double>).toDynamic());
				}
				
				if (( bonusHpPercent > ((double) (0) ) )) {
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), ".max_hp"), ((double) (bonusHpPercent) ));
				}
				else {
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("tokens.battle_mods.", dragonTypeId), ".max_hp"), default(global::haxe.lang.Null<double>).toDynamic());
				}
				
			}
		}
		
		
		/// <summary>
		/// A dragon type with no stored token list gets a bonus of 0.
		/// </summary>
		public static   double getBonusModifierForDragon(string dragonTypeId, string bonusType) {
			unchecked {
				if (! (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId))) ) {
					return ((double) (0) );
				}
				
				return global::mimevel.modules.DragonBookMigration.getBonusModifierForTokens(((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("tokens.tokens_list.", dragonTypeId), true)))) )), ((string) (bonusType) ));
			}
		}
		
		
		/// <summary>
		/// Adds up the force of every bonus of the requested type across the given tokens and
		/// returns it as a fraction. Example: forces 15 and 10 give 25 * 0.01 = 0.25. Tokens with
		/// no bonusesID, and bonus IDs with no definition, are skipped.
		/// </summary>
		public static   double getBonusModifierForTokens(global::haxe.root.Array<object> tokensList, string bonusType) {
			unchecked {
				int bonus = 0;
				{
					int _g = 0;
					while (( _g < tokensList.length )) {
						string tokenID = global::haxe.lang.Runtime.toString(( tokensList[_g] ));
						_g++;
						if (( global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("tokens") ), ((string) ("tokens") ), tokenID, ((string) ("bonusesID") )})) == default(object) )) {
							continue;
						}
						
						global::haxe.root.Array<object> bonusesIdList = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("tokens") ), ((string) ("tokens") ), tokenID}))), "bonusesID", 762491368, true)))) ));
						{
							int _g1 = 0;
							while (( _g1 < bonusesIdList.length )) {
								string bonusID = global::haxe.lang.Runtime.toString(( bonusesIdList[_g1] ));
								_g1++;
								if (( global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("token_bonuses") ), bonusID})) == default(object) )) {
									continue;
								}
								
								object bonusDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("token_bonuses") ), bonusID})));
								if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(bonusDef, "type", 1292432058, true)), bonusType)) {
									// Each force is converted to an int before it is added.
									bonus += global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField_f(bonusDef, "force", 76853739, true));
								}
								
							}
							
						}
						
					}
					
				}
				
				return ( bonus * 0.01 );
			}
		}
		
		
		/// <summary>
		/// Writes every dragon entry of second into first, replacing entries with the same key. It
		/// returns first, which is changed in place.
		/// </summary>
		public static   object overrideTokenChanges(object first, object second) {
			unchecked {
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(second)) );
					while (( _g < _g1.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						global::haxe.root.Reflect.setField(first, ((string) (dragonId) ), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.Reflect.@field(second, ((string) (dragonId) ))))) )));
					}
					
				}
				
				return first;
			}
		}
		
		
		/// <summary>
		/// Returns each distinct dragon type_id on the map, in the order it is first met in the key
		/// order of map.dragons.
		/// </summary>
		public static   global::haxe.root.Array<object> getPlayerDragons() {
			unchecked {
				object allDragons = global::haxe.root.globals.context.storage.getProperty("map.dragons", true);
				global::haxe.root.Array<object> dragonTypes = new global::haxe.root.Array<object>();
				{
					int _g = 0;
					global::haxe.root.Array<object> _g1 = ((global::haxe.root.Array<object>) (global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(allDragons)) );
					while (( _g < _g1.length )) {
						string dragonId = global::haxe.lang.Runtime.toString(( _g1[_g] ));
						_g++;
						if (( dragonTypes.indexOf(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(allDragons, dragonId), "type_id", 2027188096, true)), default(global::haxe.lang.Null<int>)) != -1 )) {
							continue;
						}
						
						dragonTypes.push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(allDragons, dragonId), "type_id", 2027188096, true)));
					}
					
				}
				
				return dragonTypes;
			}
		}
		
		
		/// <summary>
		/// These two values are compared with a token bonus definition's type field to pick which
		/// bonuses to add up.
		/// </summary>
		public static string BONUS_DAMAGE;
		
		public static string BONUS_MAX_HP;
		
		static DragonBookMigration() {
			unchecked {
				global::mimevel.modules.DragonBookMigration.BONUS_DAMAGE = "bonus_damage_percent";
				global::mimevel.modules.DragonBookMigration.BONUS_MAX_HP = "bonus_hp_percent";
			}
		}
		
		
	}
}



#pragma warning disable 109


#pragma warning restore 109
namespace mimevel.modules {
	/// <summary>
	/// Function object used by map: it turns a condition ID into its definition in the
	/// conditionDefs it was given when created.
	/// </summary>
	public class DragonBookMigration_getDragonStateTokenChangesWithTokens_163__Fun : global::haxe.lang.Function {
		public    DragonBookMigration_getDragonStateTokenChangesWithTokens_163__Fun(object conditionDefs) : base(1, 0) {
			unchecked {
				this.conditionDefs = conditionDefs;
			}
			
		}
		
		
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			unchecked {
				// The argument comes in either as an object or as a number. The undefined marker
				// shows that the number form was used.
				string conditionID = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (global::haxe.lang.Runtime.toString(__fn_float1)) : (global::haxe.lang.Runtime.toString(__fn_dyn1)) );
				return global::haxe.root.Reflect.@field(this.conditionDefs, ((string) (conditionID) ));
			}
		}
		
		
		public   object conditionDefs;
		
	}
}



#pragma warning disable 109


#pragma warning restore 109
namespace mimevel.modules {
	/// <summary>
	/// Filter predicate that keeps a token unless its definition's hidden field is truthy. A token
	/// with no hidden field is kept.
	/// </summary>
	public class DragonBookMigration_countWithoutHiddenTokens_464__Fun : global::haxe.lang.Function {
		/// <summary>
		/// Single shared instance, filled in on the first call to countWithoutHiddenTokens.
		/// </summary>
		public static global::mimevel.modules.DragonBookMigration_countWithoutHiddenTokens_464__Fun __hx_current;
		public    DragonBookMigration_countWithoutHiddenTokens_464__Fun() : base(1, 0) {
		}
		
		
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
			unchecked {
				string tokenID = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? (global::haxe.lang.Runtime.toString(__fn_float1)) : (global::haxe.lang.Runtime.toString(__fn_dyn1)) );
				return (! (global::haxe.lang.Runtime.toBool(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dragon_tokens") ), ((string) ("tokens") ), ((string) ("tokens") ), tokenID, ((string) ("hidden") )})))) );
			}
		}
		
		
	}
}
