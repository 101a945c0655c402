/*
 * Turns a reward record into changes to the player's state. checkCanReceiveReward and
 * receiveReward both read the record's type string and branch over six kinds, and any other type
 * ends in a thrown error. receiveReward stores the record in the shared reward field, and every
 * receive* helper reads that field instead of taking parameters, so the helpers only work once it
 * has been set. Simple and def-backed resources are credited to the player's balance through one
 * of two converters that build a resource object. Eggs, decor, armor and amulets are written one
 * copy at a time into forge or item storage through the global context. The remaining overrides
 * let the Haxe runtime read, set and call the fields and methods by name hash.
 */
using System;
namespace mimevel.modules {
	public class RewardDispatcher : haxe.lang.HxObject {
		/// <summary>
		/// Constructor taking the runtime's empty marker; it does not call the static initializer
		/// that the parameterless constructor uses.
		/// </summary>
		public RewardDispatcher(haxe.lang.EmptyObject empty) {
		}
		public RewardDispatcher() {
			unchecked {
				#line 29 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// The static initializer has an empty body, so a new dispatcher starts with reward
				// null and time 0.
				RewardDispatcher.__hx_ctor_mimevel_modules_RewardDispatcher(this);
			}

			#line default
		}

		public static void __hx_ctor_mimevel_modules_RewardDispatcher(RewardDispatcher __hx_this) {
		}

		/// <summary>
		/// The category value a map_items def must carry for receiveEgg to accept it; any other
		/// category makes receiveEgg throw.
		/// </summary>
		public static string CATEGORY_EGG = "eggs";
		public static bool LIMIT_MAX_COUNT_FOR_RESOURCE = false;
		/// <summary>
		/// The category value a map_items def must carry for receiveDecor to accept it.
		/// </summary>
		public static string CATEGORY_DECOR = "decor";
		/// <summary>
		/// The reward record currently being handled. It is set by checkCanReceiveReward and
		/// receiveReward and read by every receive* helper, which expect it to expose type,
		/// def_name, count and, for resources, reason.
		/// </summary>
		public object reward;
		/// <summary>
		/// The time passed to the last receiveReward call; it is stored here and can be read or set
		/// through the dynamic field accessors below.
		/// </summary>
		public double time;
		/// <summary>
		/// Tells whether a reward could be taken now without granting it, but it also overwrites
		/// the shared reward field. Amulet and Armor depend on forge storage space; Decor, Egg,
		/// Resource and SimpleResource are always accepted; any other type throws.
		/// </summary>
		public virtual bool checkCanReceiveReward(object _reward) {
			unchecked {
				#line 41 "src/mimevel/modules/reward/RewardDispatcher.hx"
				this.reward = _reward;
				#line 42 "src/mimevel/modules/reward/RewardDispatcher.hx"
				string type = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "type", 1292432058, true));
				#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
					string reward_type = (type);
					#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
					// Each branch compares by reference and then by value, so a type string built
					// at run time still matches its literal. The comparison is case-sensitive, so
					// "amulet" in lower case falls through to the error.
					if (object.ReferenceEquals(reward_type, "Amulet") || object.Equals(reward_type, "Amulet")) {
						#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return global::haxe.root.globals.context.forge.hasFreeStorageSpace();
					}
					else if (object.ReferenceEquals(reward_type, "Armor") || object.Equals(reward_type, "Armor")) {
						#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return global::haxe.root.globals.context.forge.hasFreeStorageSpace();
					}
					else if (object.ReferenceEquals(reward_type, "Decor") || object.Equals(reward_type, "Decor")) {
						#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return true;
					}
					else if (object.ReferenceEquals(reward_type, "Egg") || object.Equals(reward_type, "Egg")) {
						#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return true;
					}
					else if (object.ReferenceEquals(reward_type, "Resource") || object.Equals(reward_type, "Resource")) {
						#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return true;
					}
					else if (object.ReferenceEquals(reward_type, "SimpleResource") || object.Equals(reward_type, "SimpleResource")) {
						#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return true;
					}
					else {
						#line 43 "src/mimevel/modules/reward/RewardDispatcher.hx"
						// Any type outside the six ends here, and the error message carries the
						// offending type text.
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Не верный тип нарграды:", type), default(string)));
					}
				}
			}

			#line default
		}
		
		
		/// <summary>
		/// Grants a reward. It records the reward and time in the shared fields, rejects a negative
		/// count, then hands off to the receive* helper for the type. The helpers read this.reward,
		/// so the assignment has to come before the dispatch.
		/// </summary>
		public virtual void receiveReward(object _reward, double _time) {
			unchecked {
				#line 52 "src/mimevel/modules/reward/RewardDispatcher.hx"
				this.reward = _reward;
				#line 53 "src/mimevel/modules/reward/RewardDispatcher.hx"
				this.time = _time;
				#line 54 "src/mimevel/modules/reward/RewardDispatcher.hx"
				string type = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "type", 1292432058, true));
				#line 55 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// Count is read as a float, truncated to int and compared with 0. A count of 0
				// passes, and the item loops then grant nothing; -1 throws before any player state
				// changes; -0.5 truncates to 0 and passes.
				if (global::haxe.lang.Runtime.compare(((object) (((int) (global::haxe.lang.Runtime.getField_f(this.reward, "count", 1248019663, true)) )) ), ((object) (0) )) < 0) {
					#line 56 "src/mimevel/modules/reward/RewardDispatcher.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Количество в награде отрицательное!", default(string)));
				}
				
				#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
					string reward_type = (type);
					#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
					// Same six-way dispatch as checkCanReceiveReward, but no capacity check is
					// made here. Armor and Amulet are granted even when the forge is full, because
					// their helpers fall back to item storage.
					if (object.ReferenceEquals(reward_type, "Amulet") || object.Equals(reward_type, "Amulet")) {
						#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
							this.receiveAmulet();
						}
					}
					else if (object.ReferenceEquals(reward_type, "Armor") || object.Equals(reward_type, "Armor")) {
						#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
							this.receiveArmor();
						}
					}
					else if (object.ReferenceEquals(reward_type, "Decor") || object.Equals(reward_type, "Decor")) {
						#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
							this.receiveDecor();
						}
					}
					else if (object.ReferenceEquals(reward_type, "Egg") || object.Equals(reward_type, "Egg")) {
						#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
							this.receiveEgg();
						}
					}
					else if (object.ReferenceEquals(reward_type, "Resource") || object.Equals(reward_type, "Resource")) {
						#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
							this.receiveResource();
						}
					}
					else if (object.ReferenceEquals(reward_type, "SimpleResource") || object.Equals(reward_type, "SimpleResource")) {
						#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
							this.receiveSimpleResource();
						}
					}
					else {
						#line 58 "src/mimevel/modules/reward/RewardDispatcher.hx"
						// Unknown types throw only after reward and time have already been
						// overwritten.
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Не верный тип нарграды:", type), default(string)));
					}
				}
				
			}

			#line default
		}
		
		
		/// <summary>
		/// Credits one of four fixed balances. def_name must be food, game_balance, real_balance or
		/// xp, or convertSimpleToResourceType throws before the balance changes.
		/// </summary>
		public virtual void receiveSimpleResource() {
			unchecked {
				#line 66 "src/mimevel/modules/reward/RewardDispatcher.hx"
				object resource_type = this.convertSimpleToResourceType(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "def_name", 69454405, true)), ((int) (global::haxe.lang.Runtime.getField_f(this.reward, "count", 1248019663, true)) ));
				#line 67 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// The reward's reason array is passed through to change_resource_balance. The
				// final flag is true here, while receiveResource passes false.
				global::haxe.root.globals.context.player.change_resource_balance(resource_type, true, global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(this.reward, "reason", 2090667972, true)) )), default(global::haxe.root.Array<object>), new global::haxe.lang.Null<bool>(true, true));
			}

			#line default
		}
		
		
		/// <summary>
		/// Credits a resource defined under resources.&lt;def_name&gt; in the defs. The entry is
		/// checked first, so an unknown name throws instead of being credited.
		/// </summary>
		public virtual void receiveResource() {
			unchecked {
				#line 77 "src/mimevel/modules/reward/RewardDispatcher.hx"
				string def_name = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "def_name", 69454405, true));
				#line 78 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// The lookup is given the key path resources, def_name, and a null result is
				// treated as a missing def.
				if (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"resources", def_name})) == default(object)) {
					#line 79 "src/mimevel/modules/reward/RewardDispatcher.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Def ресурса не найден!:", def_name), default(string)));
				}
				
				#line 81 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 81 "src/mimevel/modules/reward/RewardDispatcher.hx"
					// Builds a nested object holding count under resources.<def_name>; for
					// example, def_name "wood" with count 5 gives { resources: { wood: 5 } }.
					object resource_type = this.convertToResourceType(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "def_name", 69454405, true)), ((int) (global::haxe.lang.Runtime.getField_f(this.reward, "count", 1248019663, true)) ));
					#line 82 "src/mimevel/modules/reward/RewardDispatcher.hx"
					global::haxe.root.globals.context.player.change_resource_balance(resource_type, true, global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(this.reward, "reason", 2090667972, true)) )), default(global::haxe.root.Array<object>), new global::haxe.lang.Null<bool>(false, true));
				}
				
			}

			#line default
		}
		
		
		/// <summary>
		/// Adds count egg items to the player's item storage after checking that def_name names a
		/// map_items def whose category equals CATEGORY_EGG.
		/// </summary>
		public virtual void receiveEgg() {
			unchecked {
				#line 91 "src/mimevel/modules/reward/RewardDispatcher.hx"
				string def_name = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "def_name", 69454405, true));
				#line 92 "src/mimevel/modules/reward/RewardDispatcher.hx"
				int count = ((int) (global::haxe.lang.Runtime.getField_f(this.reward, "count", 1248019663, true)) );
				#line 94 "src/mimevel/modules/reward/RewardDispatcher.hx"
				if (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", def_name})) == default(object)) {
					#line 95 "src/mimevel/modules/reward/RewardDispatcher.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("def_name не map_item!:", def_name), default(string)));
				}
				
				#line 96 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// The category is read from the same def by extending the key path with category.
				// A category that does not equal eggs, including a missing one, makes the next
				// check throw.
				string category = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", def_name, "category"})));
				#line 96 "src/mimevel/modules/reward/RewardDispatcher.hx"
				if (!global::System.String.Equals(category, RewardDispatcher.CATEGORY_EGG)) {
					#line 97 "src/mimevel/modules/reward/RewardDispatcher.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("DefName награды не eggs!:", category), " -- "), def_name), default(string)));
				}
				
				#line 99 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 99 "src/mimevel/modules/reward/RewardDispatcher.hx"
					int i = 0;
					#line 99 "src/mimevel/modules/reward/RewardDispatcher.hx"
					// i is incremented at the top of the loop and not used in the body, so the
					// body runs exactly count times; a count of 0 adds nothing.
					while (((i) < (count))) {
						#line 99 "src/mimevel/modules/reward/RewardDispatcher.hx"
						i++;
						#line 100 "src/mimevel/modules/reward/RewardDispatcher.hx"
						// Each copy takes its key from itemsStorage.incremenId, called once per
						// copy. If the call returned 42, the entry would go to
						// player.item_storage.items.42 as a two-field record holding map_item and
						// def_name.
						global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(((object) (global::haxe.root.globals.context.player.itemsStorage.incremenId()) ))), new global::haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{"map_item", def_name}, new int[]{}, new double[]{}));
					}
					
				}
				
			}

			#line default
		}
		
		
		/// <summary>
		/// Grants count armor pieces from the armor defs. Each piece goes to the forge while it
		/// reports free space and to item storage otherwise.
		/// </summary>
		public virtual void receiveArmor() {
			unchecked {
				#line 109 "src/mimevel/modules/reward/RewardDispatcher.hx"
				string def_name = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "def_name", 69454405, true));
				#line 110 "src/mimevel/modules/reward/RewardDispatcher.hx"
				int count = ((int) (global::haxe.lang.Runtime.getField_f(this.reward, "count", 1248019663, true)) );
				#line 112 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// Only the null test on the copied def is used here; the copy itself is not kept.
				if (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"armor", def_name}))) == default(object)) {
					#line 113 "src/mimevel/modules/reward/RewardDispatcher.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("DefName награды не Armor!:", def_name), default(string)));
				}
				
				
				#line 116 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 116 "src/mimevel/modules/reward/RewardDispatcher.hx"
					int i = 0;
					#line 116 "src/mimevel/modules/reward/RewardDispatcher.hx"
					while (((i) < (count))) {
						#line 116 "src/mimevel/modules/reward/RewardDispatcher.hx"
						i++;
						#line 119 "src/mimevel/modules/reward/RewardDispatcher.hx"
						// Space is checked again for each piece, so one reward can be split: early
						// pieces go to the forge, and the rest go to item storage once the forge
						// reports no space.
						if (global::haxe.root.globals.context.forge.hasFreeStorageSpace()) {
							#line 120 "src/mimevel/modules/reward/RewardDispatcher.hx"
							global::haxe.root.globals.context.forge.createForgeItem("armor", def_name, new global::haxe.lang.Null<bool>(false, true));
						}
						else {
							#line 122 "src/mimevel/modules/reward/RewardDispatcher.hx"
							// Overflow entries use the same key scheme as eggs and decor, with
							// armor as the kind string.
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(((object) (global::haxe.root.globals.context.player.itemsStorage.incremenId()) ))), new global::haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{"armor", def_name}, new int[]{}, new double[]{}));
						}
						
					}
					
				}
				
			}

			#line default
		}
		
		
		/// <summary>
		/// Same flow as receiveArmor, but against the amulets defs and with amulet as the kind
		/// passed to the forge and to item storage.
		/// </summary>
		public virtual void receiveAmulet() {
			unchecked {
				#line 132 "src/mimevel/modules/reward/RewardDispatcher.hx"
				string def_name = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "def_name", 69454405, true));
				#line 133 "src/mimevel/modules/reward/RewardDispatcher.hx"
				int count = ((int) (global::haxe.lang.Runtime.getField_f(this.reward, "count", 1248019663, true)) );
				#line 135 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// The def path uses the plural amulets, while the kind strings below use the
				// singular amulet.
				if (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"amulets", def_name}))) == default(object)) {
					#line 136 "src/mimevel/modules/reward/RewardDispatcher.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("DefName награды не amulet!:", def_name), default(string)));
				}
				
				
				#line 139 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 139 "src/mimevel/modules/reward/RewardDispatcher.hx"
					int i = 0;
					#line 139 "src/mimevel/modules/reward/RewardDispatcher.hx"
					while (((i) < (count))) {
						#line 139 "src/mimevel/modules/reward/RewardDispatcher.hx"
						i++;
						#line 142 "src/mimevel/modules/reward/RewardDispatcher.hx"
						if (global::haxe.root.globals.context.forge.hasFreeStorageSpace()) {
							#line 143 "src/mimevel/modules/reward/RewardDispatcher.hx"
							global::haxe.root.globals.context.forge.createForgeItem("amulet", def_name, new global::haxe.lang.Null<bool>(false, true));
						}
						else {
							#line 145 "src/mimevel/modules/reward/RewardDispatcher.hx"
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(((object) (global::haxe.root.globals.context.player.itemsStorage.incremenId()) ))), new global::haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{"amulet", def_name}, new int[]{}, new double[]{}));
						}
						
					}
					
				}
				
			}

			#line default
		}
		
		
		/// <summary>
		/// Adds count decor items to item storage after checking that def_name is a map_items def
		/// with category decor. Unlike armor and amulets, decor never goes through the forge.
		/// </summary>
		public virtual void receiveDecor() {
			unchecked {
				#line 155 "src/mimevel/modules/reward/RewardDispatcher.hx"
				string def_name = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(this.reward, "def_name", 69454405, true));
				#line 156 "src/mimevel/modules/reward/RewardDispatcher.hx"
				int count = ((int) (global::haxe.lang.Runtime.getField_f(this.reward, "count", 1248019663, true)) );
				#line 158 "src/mimevel/modules/reward/RewardDispatcher.hx"
				if (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", def_name})) == default(object)) {
					#line 159 "src/mimevel/modules/reward/RewardDispatcher.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("def_name не map_item!:", def_name), default(string)));
				}
				
				#line 160 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// Unlike receiveEgg, the category is read from a copy of the whole def rather than
				// by a deeper key path, and is then compared with CATEGORY_DECOR.
				if (!global::System.String.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"map_items", def_name}))), "category", 762063614, true)), RewardDispatcher.CATEGORY_DECOR)) {
					#line 161 "src/mimevel/modules/reward/RewardDispatcher.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("DefName награды не Decor!:", def_name), default(string)));
				}
				
				
				#line 164 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 164 "src/mimevel/modules/reward/RewardDispatcher.hx"
					int i = 0;
					#line 164 "src/mimevel/modules/reward/RewardDispatcher.hx"
					while (((i) < (count))) {
						#line 164 "src/mimevel/modules/reward/RewardDispatcher.hx"
						i++;
						#line 166 "src/mimevel/modules/reward/RewardDispatcher.hx"
						// Stored with kind map_item, the same kind eggs use, so in item storage
						// the two are told apart only by def_name.
						global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.item_storage.items.", global::haxe.lang.Runtime.toString(((object) (global::haxe.root.globals.context.player.itemsStorage.incremenId()) ))), new global::haxe.lang.DynamicObject(new int[]{1826096294, 2027188096}, new object[]{"map_item", def_name}, new int[]{}, new double[]{}));
					}
					
				}
				
			}

			#line default
		}
		
		
		/// <summary>
		/// Maps a simple resource name to a one-field object keyed by that name; for example,
		/// ("xp", 50) gives { xp: 50 }. Only the four names below are accepted, case-sensitively,
		/// and the count is stored as given.
		/// </summary>
		public virtual object convertSimpleToResourceType(string def_name, int count) {
			unchecked {
				#line 176 "src/mimevel/modules/reward/RewardDispatcher.hx"
				object result = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
					string resource_name = (def_name);
					#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
					if (object.ReferenceEquals(resource_name, "food") || object.Equals(resource_name, "food")) {
						#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
							global::haxe.lang.Runtime.setField(result, "food", 1136680606, ((object) (count) ));
						}
					}
					else if (object.ReferenceEquals(resource_name, "game_balance") || object.Equals(resource_name, "game_balance")) {
						#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
							global::haxe.lang.Runtime.setField(result, "game_balance", 1048915087, ((object) (count) ));
						}
					}
					else if (object.ReferenceEquals(resource_name, "real_balance") || object.Equals(resource_name, "real_balance")) {
						#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
							global::haxe.lang.Runtime.setField(result, "real_balance", 1448398843, ((object) (count) ));
						}
					}
					else if (object.ReferenceEquals(resource_name, "xp") || object.Equals(resource_name, "xp")) {
						#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
						{
							#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
							global::haxe.lang.Runtime.setField(result, "xp", 26872, ((object) (count) ));
						}
					}
					else {
						#line 177 "src/mimevel/modules/reward/RewardDispatcher.hx"
						// Reached for any other name, so an unknown name throws instead of
						// returning an empty object.
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Не верный тип ресурса:", def_name), default(string)));
					}
				}
				
				#line 178 "src/mimevel/modules/reward/RewardDispatcher.hx"
				return result;
			}

			#line default
		}
		
		
		/// <summary>
		/// Unlike convertSimpleToResourceType, this accepts any def_name and nests it under
		/// resources. receiveResource checks that the def exists before calling it.
		/// </summary>
		public virtual object convertToResourceType(string def_name, int count) {
			unchecked {
				#line 182 "src/mimevel/modules/reward/RewardDispatcher.hx"
				object result = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				#line 183 "src/mimevel/modules/reward/RewardDispatcher.hx"
				// The inner object is created first so that the following Reflect.setField has a
				// target to write def_name into.
				global::haxe.lang.Runtime.setField(result, "resources", 967890917, ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) ));
				#line 184 "src/mimevel/modules/reward/RewardDispatcher.hx"
				global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(result, "resources", 967890917, true), def_name, ((object) (count) ));
				#line 185 "src/mimevel/modules/reward/RewardDispatcher.hx"
				return result;
			}

			#line default
		}
		
		
		/// <summary>
		/// Sets a field by name hash from a float value. time takes the value directly, reward
		/// stores it boxed, and unknown hashes fall through to the base class.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double @value, bool handleProperties) {
			unchecked {
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				switch (hash) {
					case 1291635725:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.time = @value;
						
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return @value;
					}
					
					
					case 186260335:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.reward = ((object) (@value) );
						
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return @value;
					}
					
					
					default:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return base.__hx_setField_f(field, hash, @value, handleProperties);
					}
					
				}
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
			}

			#line default
		}
		
		
		public override object __hx_setField(string field, int hash, object @value, bool handleProperties) {
			unchecked {
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				switch (hash) {
					case 1291635725:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.time = global::haxe.lang.Runtime.toDouble(@value);
						
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return @value;
					}
					
					
					case 186260335:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.reward = ((object) (@value) );
						
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return @value;
					}
					
					
					default:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return base.__hx_setField(field, hash, @value, handleProperties);
					}
					
				}
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
			}

			#line default
		}
		
		
		/// <summary>
		/// Reads a member by name hash. Each method hash returns a Closure bound to this instance,
		/// and the two field hashes return the current time and reward.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			unchecked {
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				switch (hash) {
					case 471297558:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "convertToResourceType", 471297558);
					}
					
					
					case 1324055080:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "convertSimpleToResourceType", 1324055080);
					}
					
					
					case 569927298:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "receiveDecor", 569927298);
					}
					
					
					case 191324085:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "receiveAmulet", 191324085);
					}
					
					
					case 1885603228:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "receiveArmor", 1885603228);
					}
					
					
					case 278553506:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "receiveEgg", 278553506);
					}
					
					
					case 864261585:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "receiveResource", 864261585);
					}
					
					
					case 1710226531:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "receiveSimpleResource", 1710226531);
					}
					
					
					case 1032715698:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "receiveReward", 1032715698);
					}
					
					
					case 1707938922:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return new global::haxe.lang.Closure(this, "checkCanReceiveReward", 1707938922);
					}
					
					
					case 1291635725:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return this.time;
					}
					
					
					case 186260335:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return this.reward;
					}
					
					
					default:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
			}

			#line default
		}
		
		
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) {
			unchecked {
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				switch (hash) {
					case 1291635725:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return this.time;
					}
					
					
					case 186260335:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return global::haxe.lang.Runtime.toDouble(this.reward);
					}
					
					
					default:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
			}

			#line default
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			unchecked {
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				switch (hash) {
					case 471297558:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return this.convertToResourceType(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
					}
					
					
					case 1324055080:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return this.convertSimpleToResourceType(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
					}
					
					
					case 569927298:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.receiveDecor();
						break;
					}
					
					
					case 191324085:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.receiveAmulet();
						break;
					}
					
					
					case 1885603228:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.receiveArmor();
						break;
					}
					
					
					case 278553506:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.receiveEgg();
						break;
					}
					
					
					case 864261585:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.receiveResource();
						break;
					}
					
					
					case 1710226531:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						this.receiveSimpleResource();
						break;
					}
					
					
					case 1032715698:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						// The reward record is passed through unconverted; only the time argument
						// is coerced to double.
						this.receiveReward(dynargs[0], global::haxe.lang.Runtime.toDouble(dynargs[1]));
						break;
					}
					
					
					case 1707938922:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return this.checkCanReceiveReward(dynargs[0]);
					}
					
					
					default:
					{
						#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				return null;
				#line default
			}
		}
		
		
		/// <summary>
		/// Adds this class's instance fields, time and reward, to the array before the base class
		/// appends its own.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr) {
			unchecked {
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				baseArr.push("time");
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				baseArr.push("reward");
				#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
				{
					#line 24 "src/mimevel/modules/reward/RewardDispatcher.hx"
					base.__hx_getFields(baseArr);
				}
				
			}

			#line default
		}
	}
}
