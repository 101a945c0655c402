/*
 * Handles armor items stored in the forge storage: their defense and attack stats by level,
 * putting them on dragons and taking them off, amulet slots, augmenting with sacrificed armors,
 * and merging two armors into a new one. Item and dragon state is read and written through
 * `globals.context.storage`, using string paths of the form `forge_storage.items.<id>` and
 * `map.dragons.<id>`, while fixed settings come from `globals.context.defs.searchProperty`.
 * Operations that change the game check their preconditions first and throw a wrapped Error on
 * failure. They then charge through the market, log through the tracker, and refresh tournament
 * team power where a worn armor changes. Element compatibility uses bit masks in `element_types`,
 * ANDed or ORed across armor, dragon and amulets.
 */
using System;
using haxe.lang;
namespace mimevel.modules
{
	public class Armors : global::haxe.lang.HxObject
	{
		/// <summary>
		/// Runtime construction path that skips `__hx_ctor_mimevel_modules_Armors`, so `amulets`
		/// stays null until it is set, for example through `__hx_setField`.
		/// </summary>
		public Armors(global::haxe.lang.EmptyObject empty)
		{
		}
		/// <summary>
		/// Normal construction; delegates to the static initializer so that each instance gets its
		/// own `AmuletsModule`.
		/// </summary>
		public Armors()
		{
			global::mimevel.modules.Armors.__hx_ctor_mimevel_modules_Armors(this);
		}
		
		/// <summary>
		/// Fills the two static limits once, before any instance or static member of the class is
		/// used.
		/// </summary>
		static Armors()
		{
			global::mimevel.modules.Armors.MAX_AMULET_ELEMENT_SLOTS = 2;
			global::mimevel.modules.Armors.MAX_ARMOR_ELEMENTS = 4;
		}
		
		/// <summary>
		/// Shared constructor body; the only per-instance state it sets up is the `amulets` helper.
		/// </summary>
		public static void __hx_ctor_mimevel_modules_Armors(global::mimevel.modules.Armors instance)
		{
			{
				global::mimevel.modules.AmuletsModule amuletsModule = new global::mimevel.modules.AmuletsModule();
				instance.amulets = amuletsModule;
			}
		}
		
		
		/// <summary>
		/// Set to 2 by the static constructor; this is the same cap as the literal `2` that
		/// `getElementSlotsCount` clamps to.
		/// </summary>
		public static int MAX_AMULET_ELEMENT_SLOTS;
		
		/// <summary>
		/// Set to 4 by the static constructor; this is the same value as the literal `4` from which
		/// `getElementSlotsCount` subtracts.
		/// </summary>
		public static int MAX_ARMOR_ELEMENTS;
		
		/// <summary>
		/// Helper that combines slot amulets with armor elements and effects; `getArmorElements`
		/// and `getAllArmorEffects` both depend on it being non-null.
		/// </summary>
		public global::mimevel.modules.AmuletsModule amulets;
		
		/// <summary>
		/// Looks up the `armor.&lt;armorTypeId&gt;` definition and hands it to
		/// `calculateArmorDefenseByDef`; throws for a level below 1 and for an unknown type id.
		/// </summary>
		public virtual int calculateArmorDefense(string armorTypeId, int level)
		{
			// Level 0 or below is rejected before any lookup, because the per-level formula counts
			// increments from level 1.
			if ((level < 1))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Param \'level\' must be more than 1, current is ", global::haxe.lang.Runtime.toString(level)), default(global::haxe.lang.Null<object>)));
			}
			
			// The definition path is built as the array ["armor", typeId]; a missing type gives
			// null here, which the next check turns into an error.
			object armorDef = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("armor") ), ((string) (armorTypeId) )}))) ));
			if ((armorDef == default(object)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Can\'t find armor definition with type_id=\'", armorTypeId), "\'"), default(global::haxe.lang.Null<object>)));
			}
			
			// The definition has already been validated, so the ByDef variant can read its fields
			// directly.
			return this.calculateArmorDefenseByDef(armorDef, level);
		}
		
		
		/// <summary>
		/// Mirrors `calculateArmorDefense` but for attack: same level and definition checks, then
		/// delegates to `calculateArmorAttackByDef`.
		/// </summary>
		public virtual int calculateArmorAttack(string armorTypeId, int level)
		{
			if ((level < 1))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Param \'level\' must be more than 1, current is ", global::haxe.lang.Runtime.toString(level)), default(global::haxe.lang.Null<object>)));
			}
			
			object armorDef = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("armor") ), ((string) (armorTypeId) )}))) ));
			if ((armorDef == default(object)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Can\'t find armor definition with type_id=\'", armorTypeId), "\'"), default(global::haxe.lang.Null<object>)));
			}
			
			return this.calculateArmorAttackByDef(armorDef, level);
		}
		
		
		/// <summary>
		/// Linear growth by level: defense + defense_increase * (level - 1). Example: defense 10,
		/// defense_increase 3, level 4 gives 10 + 3 * 3 = 19, and level 1 gives the base value 10.
		/// </summary>
		public virtual int calculateArmorDefenseByDef(object armorDef, int level)
		{
			return ((int) (global::haxe.lang.Runtime.getField_f(armorDef, "defense", 509831552, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(armorDef, "defense_increase", 1160944033, true)) ) * (level - 1);
		}
		
		
		/// <summary>
		/// Same linear formula over `attack` and `attack_increase`. Example: attack 8,
		/// attack_increase 2, level 5 gives 8 + 2 * 4 = 16.
		/// </summary>
		public virtual int calculateArmorAttackByDef(object armorDef, int level)
		{
			return ((int) (global::haxe.lang.Runtime.getField_f(armorDef, "attack", 1611660232, true)) ) + ((int) (global::haxe.lang.Runtime.getField_f(armorDef, "attack_increase", 2069200473, true)) ) * (level - 1);
		}
		
		
		/// <summary>
		/// Puts armor `armorId` on dragon `dragonId` and keeps the two-way link consistent: the
		/// dragon's `armor_id` and the armor's `dragon_id`. Any armor the dragon already wears is
		/// taken off first, and so is any dragon that already wears this armor. `time` is passed on
		/// to the unwear and token updates.
		/// </summary>
		public virtual void wearArmor(int dragonId, int armorId, double time)
		{
			// Both the dragon and the armor must exist in storage before any of their sub-fields
			// are read.
			if ((!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Несуществующий дракон ", global::haxe.lang.Runtime.toString(dragonId)), default(global::haxe.lang.Null<object>)));
			}
			
			if ((!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Несуществующий доспех ", global::haxe.lang.Runtime.toString(armorId)), default(global::haxe.lang.Null<object>)));
			}
			
			string dragonTypeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), ".type_id"), true));
			// The level is computed by the dragons module from the whole dragon record, not read
			// as a stored field.
			int dragonLevel = global::haxe.root.globals.context.map.dragons.get_level(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), false));
			// The minimum dragon level comes from the `dlf.dlf_common.dragon_level_require`
			// setting; a dragon below it cannot wear any armor.
			if ((dragonLevel < global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dlf") ), ((string) ("dlf_common") ), ((string) ("dragon_level_require") )}))).@value))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Недостаточный уровень дракона для надевания доспеха: ", global::haxe.lang.Runtime.toString(dragonLevel)), default(global::haxe.lang.Null<object>)));
			}
			
			// The armor's effective elements, with amulets applied, must share at least one bit
			// with the dragon's elements.
			if ((!this.checkElements(dragonTypeId, armorId)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Невозможно надеть доспех ", global::haxe.lang.Runtime.toString(armorId)), " на дракона "), global::haxe.lang.Runtime.toString(dragonId)), ": не соотвествуют стихии"), default(global::haxe.lang.Null<object>)));
			}
			
			// If the dragon already has armor, it is either this same armor, in which case nothing
			// changes, or another one that has to be taken off first.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), ".armor_id")))
			{
				// Re-wearing the armor the dragon already has returns early, so no events are
				// logged and no tokens or team power are touched.
				if ((global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), ".armor_id"), true)) )) == armorId))
				{
					return;
				}
				
				// Taking off the old armor clears its `dragon_id` before the new link is written,
				// so it is not left pointing at this dragon.
				this.unwearArmor(dragonId, time);
			}
			
			// An armor can only be on one dragon at a time, so its previous wearer is unlinked
			// before the armor is moved.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".dragon_id")))
			{
				int previousDragonId = global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".dragon_id"), true)) ));
				// A `dragon_id` that names a dragon missing from storage is treated as corrupt
				// state and aborts the move instead of silently overwriting it.
				if ((!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(previousDragonId)))))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Доспех ссылается на несуществующего дракона ", global::haxe.lang.Runtime.toString(previousDragonId)), default(global::haxe.lang.Null<object>)));
				}
				
				this.unwearArmor(previousDragonId, time);
			}
			
			// Both sides of the link are written together; `unwearArmor` and `removeArmor` rely on
			// the two staying in sync.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), ".armor_id"), ((object) (armorId) ));
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".dragon_id"), ((object) (dragonId) ));
			// The armor's type id is read from storage for the log entry after the link is
			// written, alongside the dragon's type id.
			global::haxe.root.Array<object> reason = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.createWearArmor(armorId, dragonId, dragonTypeId, global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".type_id"), true)))) );
			global::haxe.root.globals.context.tracker.simpleLogEvent(-1, reason);
			// The token state and the tournament power are refreshed after storage is updated, so
			// both see the dragon with its new armor.
			global::haxe.root.globals.context.tokens.changeTokensByChangeDragonState(dragonTypeId, "has_armor", time);
			global::haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
		}
		
		
		/// <summary>
		/// Returns the element bit mask of an armor item: the `element_types` from the type
		/// definition, changed by `amulets.applyAmuletElements` when the item has a `slots` record.
		/// </summary>
		public virtual int getArmorElements(int armorId, string typeId)
		{
			// The base mask comes from the type definition, not from the item, so two items of the
			// same type start with the same elements.
			global::haxe.lang.Null<int> defaultArmorElementTypes = global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("armor") ), ((string) (typeId) ), ((string) ("element_types") )}))) ));
			// Items without a `slots` field skip the amulet helper and return the base mask
			// unchanged.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".slots")))
			{
				return this.amulets.applyAmuletElements(defaultArmorElementTypes.@value, global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".slots"), true));
			}
			
			return defaultArmorElementTypes.@value;
		}
		
		
		/// <summary>
		/// Takes off whatever armor dragon `dragonId` wears: it clears both sides of the link, logs
		/// the event, and refreshes tokens and team power. The dragon is expected to have an
		/// `armor_id`.
		/// </summary>
		public virtual void unwearArmor(int dragonId, double time)
		{
			// The armor record and the dragon type are read before the links are cleared, because
			// the log entry needs the armor's type and level.
			int armorId = global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), ".armor_id"), true)) ));
			object armor = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), true);
			string dragonTypeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), ".type_id"), true));
			// The link fields are written as a null Null<int>, rather than removed, on both the
			// dragon and the armor.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(dragonId)), ".armor_id"), default(global::haxe.lang.Null<int>).toDynamic());
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".dragon_id"), default(global::haxe.lang.Null<int>).toDynamic());
			// The level passed to the log is read from the armor record as it is and may be
			// absent; no default of 1 is applied here.
			global::haxe.root.Array<object> reason = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.createUnwearArmor(armorId, dragonId, dragonTypeId, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor, "type_id", 2027188096, true)), global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(armor, "level", 1919096196, true)))) );
			global::haxe.root.globals.context.tracker.simpleLogEvent(1, reason);
			global::haxe.root.globals.context.tokens.changeTokensByChangeDragonState(dragonTypeId, "has_armor", time);
			global::haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
		}
		
		
		/// <summary>
		/// True when the armor's effective elements and the dragon type's elements share a bit.
		/// Example: armor mask 0b0100 and dragon mask 0b0110 give 0b0100 ≠ 0, so true; armor 0b0001
		/// against 0b0110 gives 0, so false.
		/// </summary>
		public virtual bool checkElements(string dragonTypeId, int armorId)
		{
			string armorTypeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".type_id"), true));
			global::haxe.lang.Null<int> dragonElements = global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("map_items") ), ((string) (dragonTypeId) ), ((string) ("element_types") )}))) ));
			// Uses `getArmorElements`, so any inserted amulets count; this is why removing an
			// amulet can make a worn armor incompatible.
			return ((this.getArmorElements(armorId, armorTypeId) & dragonElements.@value) != 0);
		}
		
		
		/// <summary>
		/// Throws when the map has no item of type `smeltery`; the amulet, augment and merge
		/// operations make the same check inline before changing anything.
		/// </summary>
		public void checkHasSmeltery()
		{
			if ((!global::haxe.root.globals.context.map.items.hasMapItemOfType("smeltery")))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Отсутствует плавильня", default(global::haxe.lang.Null<object>)));
			}
			
		}
		
		
		/// <summary>
		/// Number of amulet element slots for an element mask: 4 minus
		/// `Dragons.countElements(elements)`, capped at 2.
		/// </summary>
		public virtual int getElementSlotsCount(int elements)
		{
			// Example: if countElements returns 1, the result is 3 and the cap below brings it to
			// 2; if it returns 3, the result is 1; if it returns 4, the result is 0.
			int slotCount = 4 - global::mimevel.modules.Dragons.countElements(elements);
			if ((slotCount > 2))
			{
				slotCount = 2;
			}
			
			return slotCount;
		}
		
		
		/// <summary>
		/// Moves amulet item `amuletId` from forge storage into slot `slot` of armor `armorId` and
		/// charges the amulet's `insert_cost`. Every check runs before the charge, so an invalid
		/// request costs nothing.
		/// </summary>
		public virtual void insertAmulet(int armorId, int amuletId, int slot, bool buyForRealBalance)
		{
			// A smeltery on the map is required for any amulet change.
			if ((!global::haxe.root.globals.context.map.items.hasMapItemOfType("smeltery")))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Отсутствует плавильня", default(global::haxe.lang.Null<object>)));
			}
			
			object armor = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), true);
			// The returned definition is not used; the call is there so that an item which is not
			// an armor throws before anything is changed.
			this.getArmorDef(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor, "type_id", 2027188096, true)), armorId);
			object amulet = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(amuletId)), true);
			// An item counts as an amulet only if `amulets.<type_id>` exists in the definitions;
			// otherwise the error names the item and its type.
			object amuletDef = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("amulets") ), ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true))) )}))) ));
			if ((amuletDef == default(object)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Предмет ", global::haxe.lang.Runtime.toString(amuletId)), " не является амулетом (нет дефа амулета "), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true))), ")"), default(global::haxe.lang.Null<object>)));
			}
			
			// An amulet record that has `armor_id` is refused, so an amulet cannot sit in two
			// armors.
			if (global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(amulet, "armor_id")) )))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя вставить амулет, который уже вставлен в доспех", default(global::haxe.lang.Null<object>)));
			}
			
			// Slot keys are the string form of the slot number (Std.string), so slot 0 is the key
			// "0" under `slots`.
			if (global::haxe.lang.Runtime.toBool(((object) (global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(armor, "slots")) ))) )) && global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(armor, "slots", 2127323317, true), global::haxe.root.Std.@string(((object) (slot) )))) )))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя вставить амулет в занятый слот", default(global::haxe.lang.Null<object>)));
			}
			
			// The slot must fall in [0, available); for example, with 2 available slots only 0 and
			// 1 are accepted and -1 or 2 throw.
			int availableSlots = this.getAvailableSlot(armorId);
			if (((slot < 0) || (slot >= availableSlots)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Нельзя вставить амулет - нет такого слота ", global::haxe.lang.Runtime.toString(slot)), " (всего "), global::haxe.lang.Runtime.toString(availableSlots)), ")"), default(global::haxe.lang.Null<object>)));
			}
			
			// The event is logged before the market charge, and both use the same `insert_cost`
			// value from the amulet definition.
			global::haxe.root.Array<object> reason = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.createInsertAmuletInArmor(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)), armorId, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor, "type_id", 2027188096, true)), global::haxe.lang.Runtime.getField(amuletDef, "insert_cost", 693979219, true))) );
			global::haxe.root.globals.context.tracker.simpleLogEvent(-1, reason);
			// `buyForRealBalance` is passed through to the market as a Null<bool>; the market
			// decides which balance pays.
			global::haxe.root.globals.context.market.buy(null, global::haxe.lang.Runtime.getField(amuletDef, "insert_cost", 693979219, true), null, new global::haxe.lang.Null<bool>(buyForRealBalance, true));
			string amuletDestinationPath = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".slots."), global::haxe.lang.Runtime.toString(slot));
			object amuletDestinationData = default(object);
			string amuletTypeId = global::haxe.lang.Runtime.toString(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(amuletId)), ".type_id"), true));
			// The slot keeps only the amulet's `type_id`; other fields of the amulet item are not
			// carried into the armor.
			amuletDestinationData = new global::haxe.lang.DynamicObject(new int[]{2027188096}, new object[]{((string) (amuletTypeId) )}, new int[]{}, new double[]{});
			global::haxe.root.globals.context.storage.set_property(amuletDestinationPath, ((object) (amuletDestinationData) ));
			// The amulet stops being a separate item once its entry is set to null; `removeAmulet`
			// later recreates an item of the same type.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(amuletId)), default(object));
		}
		
		
		/// <summary>
		/// Returns how many amulet slots the armor has unlocked at its current level: the largest
		/// `amount` among the definition's `slots` entries whose `level` is at most the armor's
		/// level. An armor with no `level` field counts as level 1.
		/// </summary>
		public virtual int getAvailableSlot(int armorId)
		{
			object armor = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), true);
			object armorDef = this.getArmorDef(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor, "type_id", 2027188096, true)), armorId);
			int availableSlots = 0;
			// Items created without a level are treated as level 1 here, as they are in
			// `augmentArmor` and `mergeArmors`.
			global::haxe.lang.Null<int> armorLevel = ((global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(armor, "level")) ))) ? (global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.lang.Runtime.getField(armor, "level", 1919096196, true)) ))) : (new global::haxe.lang.Null<int>(1, true)));
			
			{
				int index = 0;
				// Example: slots [{level 1, amount 1}, {level 5, amount 2}] give 1 at armor level
				// 3 and 2 at level 6; an empty list, or no entry at or below the level, gives 0.
				global::haxe.root.Array<object> slots = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(armorDef, "slots", 2127323317, true)) ))) );
				while (((index < slots.length)))
				{
					object slot = slots[index];
					 ++index;
					// Only a larger `amount` replaces the running value, so the order of the
					// entries does not matter.
					if (((global::haxe.lang.Runtime.compare(armorLevel.toDynamic(), ((object) (((int) (global::haxe.lang.Runtime.getField_f(slot, "level", 1919096196, true)) )) )) >= 0) && (global::haxe.lang.Runtime.compare(((object) (availableSlots) ), ((object) (((int) (global::haxe.lang.Runtime.getField_f(slot, "amount", 1426264536, true)) )) )) < 0)))
					{
						availableSlots = ((int) (global::haxe.lang.Runtime.getField_f(slot, "amount", 1426264536, true)) );
					}
					
				}
				
			}
			
			return availableSlots;
		}
		
		
		/// <summary>
		/// Takes the amulet out of slot `slot` of armor `armorId`, puts it back into forge storage
		/// as a new item, and charges the amulet's `remove_cost`. If the armor no longer matches
		/// its wearer's elements, it is taken off.
		/// </summary>
		public virtual void removeAmulet(int armorId, int slot, bool buyForRealBalance, double time)
		{
			// A smeltery on the map is required for any amulet change.
			if ((!global::haxe.root.globals.context.map.items.hasMapItemOfType("smeltery")))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Отсутствует плавильня", default(global::haxe.lang.Null<object>)));
			}
			
			// The slot record is read before the slot is cleared, because its `type_id` is needed
			// to recreate the item and to look up the cost.
			object amulet = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".slots."), global::haxe.lang.Runtime.toString(slot)), true);
			// The slot is cleared before the element check so that `checkElements` sees the armor
			// without this amulet.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), ".slots."), global::haxe.lang.Runtime.toString(slot)), default(object));
			// An amulet can add elements, so removing it may leave a worn armor with no element
			// shared with its dragon.
			this.tryWearArmorWithoutAmulet(armorId, time);
			// A new forge item of type amulet is created from the stored `type_id`; the original
			// amulet item id is not restored.
			global::haxe.root.globals.context.forge.createForgeItem("amulet", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)), default(global::haxe.lang.Null<bool>));
			// The cost comes from `amulets.<type_id>.remove_cost` and is used for both the log
			// entry and the market charge.
			object removeCost = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("amulets") ), ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true))) ), ((string) ("remove_cost") )}))) ));
			string armorType = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), true), "type_id", 2027188096, true));
			global::haxe.root.Array<object> reason = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.createRemoveAmulet(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)), armorId, armorType, removeCost)) );
			global::haxe.root.globals.context.tracker.simpleLogEvent(1, reason);
			// Here the charge comes after storage has changed, whereas in `insertAmulet` it comes
			// before.
			global::haxe.root.globals.context.market.buy(null, removeCost, null, new global::haxe.lang.Null<bool>(buyForRealBalance, true));
		}
		
		
		/// <summary>
		/// Unwears armor `armorId` from its dragon only when the armor is worn and its current
		/// elements share no bit with the dragon type's elements; otherwise it leaves storage
		/// untouched.
		/// </summary>
		public virtual void tryWearArmorWithoutAmulet(int armorId, double time)
		{
			object armor = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), true);
			// Armor that is not on any dragon has no compatibility to keep, so nothing happens.
			if (global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(armor, "dragon_id")) )))
			{
				object dragon = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("map.dragons.", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.toInt(((object) (global::haxe.lang.Runtime.getField(armor, "dragon_id", 27282887, true)) )))), true);
				if ((!this.checkElements(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(dragon, "type_id", 2027188096, true)), armorId)))
				{
					// The dragon is identified by the `item_id` field of its own storage record,
					// which `unwearArmor` then uses to build its path.
					this.unwearArmor(((int) (global::haxe.lang.Runtime.getField_f(dragon, "item_id", 1602280135, true)) ), time);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Looks up the `armor.&lt;typeId&gt;` definition and throws, naming the item id, if it is
		/// missing. Other methods call it both for the definition and as a check that an item is an
		/// armor.
		/// </summary>
		public virtual object getArmorDef(string typeId, int itemId)
		{
			object armorDef = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("armor") ), ((string) (typeId) )}))) ));
			if ((armorDef == default(object)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Предмет ", global::haxe.lang.Runtime.toString(itemId)), " не является доспехом (нет дефа доспеха "), typeId), ")"), default(global::haxe.lang.Null<object>)));
			}
			
			return armorDef;
		}
		
		
		/// <summary>
		/// Returns the armor type's `max_level` when its definition has one, otherwise the
		/// per-rarity value from `dlf.armor_augment.max_level`.
		/// </summary>
		public virtual int getMaxArmorLevel(string typeId)
		{
			object armorDef = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("armor") ), ((string) (typeId) )}))) ));
			// A per-type `max_level` takes priority over the rarity default.
			if (global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(armorDef, "max_level")) )))
			{
				return global::haxe.lang.Runtime.toInt(((object) (global::haxe.lang.Runtime.getField(armorDef, "max_level", 1765866089, true)) ));
			}
			
			// Example: a definition without `max_level` and with rarity "rare" reads
			// `dlf.armor_augment.max_level.rare`.
			return global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dlf") ), ((string) ("armor_augment") )}))) )), "max_level", 1765866089, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armorDef, "rarity", 976735275, true))) )) );
		}
		
		
		/// <summary>
		/// Raises the level of armor `targetId` by destroying the armors in `sacrificeIds`. The
		/// player pays a cost that grows with the target's level, times the number of sacrifices.
		/// Each sacrifice gives XP by rarity, at a higher or lower rate depending on whether its
		/// elements match the target's. The XP is then spent on level-ups capped at the max level,
		/// and reaching the `plus.level` unlocks crafting of the listed armor types.
		/// </summary>
		public virtual void augmentArmor(int targetId, global::haxe.root.Array<int> sacrificeIds, bool buyForRealBalance, double time)
		{
			// An empty list is refused; without it the cost would be 0 and nothing would change.
			if ((sacrificeIds.length == 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Не выбраны доспехи для пожертвования при зачаровании", default(global::haxe.lang.Null<object>)));
			}
			
			if ((!global::haxe.root.globals.context.map.items.hasMapItemOfType("smeltery")))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Отсутствует плавильня", default(global::haxe.lang.Null<object>)));
			}
			
			// Holds `max_level`, `matching_elements_xp`, `mismatching_elements_xp` and the
			// `constants` used by `calculateRequiredXP`, all keyed by rarity where needed.
			object augmentSettings = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dlf") ), ((string) ("armor_augment") )}))) ));
			object targetArmor = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(targetId)), true);
			object targetArmorDef = this.getArmorDef(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(targetArmor, "type_id", 2027188096, true)), targetId);
			// A missing level counts as 1, as it does in `getAvailableSlot`.
			global::haxe.lang.Null<int> targetArmorLevel = ((global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(targetArmor, "level")) ))) ? (global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.lang.Runtime.getField(targetArmor, "level", 1919096196, true)) ))) : (new global::haxe.lang.Null<int>(1, true)));
			
			// The same max-level rule as `getMaxArmorLevel`, inlined here against the settings
			// object already loaded.
			global::haxe.lang.Null<int> targetArmorMaxLevel = ((global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(targetArmorDef, "max_level")) ))) ? (global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.lang.Runtime.getField(targetArmorDef, "max_level", 1765866089, true)) ))) : (global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(augmentSettings, "max_level", 1765866089, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(targetArmorDef, "rarity", 976735275, true))) )) )));
			// An armor already at or above its max level is refused before any charge or
			// sacrifice.
			if ((targetArmorLevel.@value >= targetArmorMaxLevel.@value))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Данный доспех ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(targetArmor, "type_id", 2027188096, true))), " нельзя зачаровать еще больше"), default(global::haxe.lang.Null<object>)));
			}
			
			// The cost is taken at the current level and multiplied by the count. Example: level 1
			// costs 6450 each (see `calculateAugmentBaseGameBalanceCost`), so three sacrifices
			// cost 19350.
			int augmentBaseGameBalanceCost = this.calculateAugmentBaseGameBalanceCost(targetArmorLevel.@value) * sacrificeIds.length;
			global::haxe.root.Array<object> sacrificeArmorTypeIds = new global::haxe.root.Array<object>(new object[]{});
			{
				int index = 0;
				// The first pass only validates the ids and collects type ids for the final log;
				// nothing is changed until the market charge.
				while (((index < sacrificeIds.length)))
				{
					int sacrificeId = sacrificeIds[index];
					 ++index;
					// Checked here, before payment, so that naming the target as its own sacrifice
					// fails without a charge.
					if ((sacrificeId == targetId))
					{
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя жертвовать зачаровываемый доспех", default(global::haxe.lang.Null<object>)));
					}
					
					// The sacrifice type ids are used for the final log entry, and their count
					// becomes the first argument of that log call.
					sacrificeArmorTypeIds.push(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(sacrificeId)), true), "type_id", 2027188096, true)));
				}
				
			}
			
			global::haxe.root.Array<object> reason = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.createAugmentArmor(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(targetArmor, "type_id", 2027188096, true)))) );
			// The charge is passed as an object with a single float field holding the computed
			// cost, together with the target's type id and the augment reason.
			global::haxe.root.globals.context.market.buy(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(targetArmor, "type_id", 2027188096, true)), new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{1048915087}, new double[]{((double) (augmentBaseGameBalanceCost) )}), reason, new global::haxe.lang.Null<bool>(buyForRealBalance, true));
			int xpReceived = 0;
			{
				int sacrificeIndex = 0;
				// The second pass does the destructive work on each sacrifice after payment has
				// gone through.
				while (((sacrificeIndex < sacrificeIds.length)))
				{
					int sacrificeId1 = sacrificeIds[sacrificeIndex];
					 ++sacrificeIndex;
					// Repeats the self-sacrifice check; the first pass has already rejected such
					// lists.
					if ((sacrificeId1 == targetId))
					{
						throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Нельзя жертвовать зачаровываемый доспех", default(global::haxe.lang.Null<object>)));
					}
					
					object sacrificeArmor = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(sacrificeId1)), true);
					object sacrificeArmorDef = this.getArmorDef(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(sacrificeArmor, "type_id", 2027188096, true)), sacrificeId1);
					// The XP comes from the definitions' base `element_types`, not from the
					// amulet-adjusted elements. Example: sacrifice 0b0010 and target 0b0110 share
					// a bit, so `matching_elements_xp[rarity]` is used; with no shared bit,
					// `mismatching_elements_xp[rarity]` is used.
					xpReceived += ((((((int) (global::haxe.lang.Runtime.getField_f(sacrificeArmorDef, "element_types", 880876406, true)) ) & ((int) (global::haxe.lang.Runtime.getField_f(targetArmorDef, "element_types", 880876406, true)) )) != 0) ? (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(augmentSettings, "matching_elements_xp", 620836734, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(sacrificeArmorDef, "rarity", 976735275, true))))) : (global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(augmentSettings, "mismatching_elements_xp", 247217813, true), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(sacrificeArmorDef, "rarity", 976735275, true))))))).@value;
					// Amulets inside a sacrificed armor are not returned to storage; each one is
					// only logged as destroyed, and then it disappears with the armor record.
					if (global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(sacrificeArmor, "slots")) )))
					{
						object slots = global::haxe.lang.Runtime.getField(sacrificeArmor, "slots", 2127323317, true);
						global::haxe.root.Array<object> amulets = new global::haxe.root.Array<object>(new object[]{});
						{
							int slotIndex = 0;
							// The slot values are collected in `orderedKeys` order before logging,
							// as in `getAllArmorEffects`.
							global::haxe.root.Array<object> slotNames = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(slots);
							while (((slotIndex < slotNames.length)))
							{
								string slotName = global::haxe.lang.Runtime.toString(slotNames[slotIndex]);
								 ++slotIndex;
								amulets.push(global::haxe.root.Reflect.field(slots, slotName));
							}
							
						}
						
						{
							int amuletIndex = 0;
							while (((amuletIndex < amulets.length)))
							{
								object amulet = amulets[amuletIndex];
								 ++amuletIndex;
								global::haxe.root.Array<object> destroyReason = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.createAugmentDestroyAmulet(sacrificeId1, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(amulet, "type_id", 2027188096, true)), global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.lang.Runtime.getField(sacrificeArmor, "level", 1919096196, true)))) );
								global::haxe.root.globals.context.tracker.simpleLogEvent(-1, destroyReason);
							}
							
						}
						
					}
					
					// `removeArmor` first takes the sacrifice off any dragon wearing it, then
					// deletes the item.
					this.removeArmor(sacrificeArmor, time);
				}
				
			}
			
			// The optional `plus` block on the target definition holds a `level` and a list of
			// `type_ids` to unlock when the target reaches that level.
			object maxLevelForTargetArmorRarity = global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(targetArmorDef, "plus")) )) ? (global::haxe.lang.Runtime.getField(targetArmorDef, "plus", 1247428442, true)) : (default(object));
			// The target's stored XP, or 0 if it has none, plus all XP gained from this augment.
			int targetArmorXp = (((global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(targetArmor, "xp")) ))) ? (global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.lang.Runtime.getField(targetArmor, "xp", 26872, true)) ))) : (new global::haxe.lang.Null<int>(0, true)))).@value + xpReceived;
			// The XP needed for the next level-up depends on the current level and the target's
			// rarity.
			int requiredXp = this.calculateRequiredXP(augmentSettings, targetArmorLevel.@value, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(targetArmorDef, "rarity", 976735275, true)));
			// Spends XP one level at a time. Example: at level 1 with 250 XP, needing 100 and then
			// 130, it reaches level 2 with 150 left and then level 3 with 20 left; the loop stops
			// once the remainder is below the next requirement.
			while ((targetArmorXp >= requiredXp))
			{
				// At max level the leftover XP is clamped to exactly the current requirement and
				// the loop ends, so surplus XP is dropped instead of carried over.
				if ((targetArmorLevel.@value >= targetArmorMaxLevel.@value))
				{
					targetArmorXp = requiredXp;
					break;
				}
				
				// The requirement is subtracted before the level goes up, and the next requirement
				// is then computed for the new level.
				targetArmorXp -= requiredXp;
				targetArmorLevel = new global::haxe.lang.Null<int>(targetArmorLevel.@value + 1, true);
				requiredXp = this.calculateRequiredXP(augmentSettings, targetArmorLevel.@value, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(targetArmorDef, "rarity", 976735275, true)));
				// The check is for equality at each single-step level-up, so a jump of several
				// levels in one augment still passes through `plus.level`.
				if (((maxLevelForTargetArmorRarity != default(object)) && (global::haxe.lang.Runtime.eq(targetArmorLevel.toDynamic(), ((object) (((int) (global::haxe.lang.Runtime.getField_f(maxLevelForTargetArmorRarity, "level", 1919096196, true)) )) )))))
				{
					{
						int typeIndex = 0;
						global::haxe.root.Array<object> unlockedTypeIds = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(maxLevelForTargetArmorRarity, "type_ids", 1091379443, true)) ))) );
						while (((typeIndex < unlockedTypeIds.length)))
						{
							object armorTypeId = unlockedTypeIds[typeIndex];
							 ++typeIndex;
							// Unlocking writes `true` at `craftable_armors.<typeId>` for each
							// listed type.
							global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("craftable_armors.", global::haxe.lang.Runtime.toString(armorTypeId)), ((object) (true) ));
						}
						
					}
					
				}
				
			}
			
			// The level and XP are written only after the loop, so nothing is written for the
			// target if an earlier step throws.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(targetId)), ".level"), targetArmorLevel.toDynamic());
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(targetId)), ".xp"), ((object) (targetArmorXp) ));
			global::haxe.root.Array<object> reason1 = ((global::haxe.root.Array<object>) (global::mimevel.modules._Reason.Reason_Impl_.createServerLogicAugmentArmor(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(targetArmor, "type_id", 2027188096, true)), targetArmorLevel.@value, sacrificeArmorTypeIds)) );
			// The log entry records the final level and the sacrificed type ids.
			global::haxe.root.globals.context.tracker.simpleLogEvent(-sacrificeArmorTypeIds.length, reason1);
			// Team power is refreshed only when the augmented armor is worn, since only a worn
			// armor affects a dragon.
			if (global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(targetArmor, "dragon_id")) )))
			{
				global::haxe.root.globals.context.player.tournament.updateDragonsTeamPower();
			}
			
		}
		
		
		/// <summary>
		/// XP needed at a level: (c + b1 * level + b2 * level²) * r[rarity], using
		/// `settings.constants`, then cast to int. Example: c = 100, b1 = 10, b2 = 1, level 2, r =
		/// 1.5 gives (100 + 20 + 4) * 1.5 = 186.
		/// </summary>
		public virtual int calculateRequiredXP(object settings, int level, string rarity)
		{
			// The cast to int drops any fraction, for example 186.9 becomes 186.
			return ((int) (((global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(settings, "constants", 1147893391, true), "c", 99, true) + global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(settings, "constants", 1147893391, true), "b1", 21903, true) * level) + global::haxe.lang.Runtime.getField_f(global::haxe.lang.Runtime.getField(settings, "constants", 1147893391, true), "b2", 21904, true) * level * level) * global::haxe.lang.Null<object>.ofDynamic<double>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(settings, "constants", 1147893391, true), "r", 114, true), rarity)).@value) );
		}
		
		
		/// <summary>
		/// Base price of one augment sacrifice at `level`: 45 * (3700 * e^(level / 40) - 3650),
		/// rounded to the nearest multiple of 50.
		/// </summary>
		public virtual int calculateAugmentBaseGameBalanceCost(int level)
		{
			// Example: level 1 gives e^0.025 ≈ 1.02532; 3700 * 1.02532 - 3650 ≈ 143.66; times 45
			// is about 6464.9; divided by 50 is about 129.3, which rounds to 129; times 50 is
			// 6450.
			return global::haxe.root.Math.round(45 * (3700 * ((double) (global::System.Math.Exp(((double) (level) / 40)))) - 3650) / 50) * 50;
		}
		
		
		/// <summary>
		/// Collects the amulet records from the armor's slots and returns whatever
		/// `amulets.getAllArmorEffects` gives for them. Throws for an unknown armor id and returns
		/// null when the armor has no `slots`.
		/// </summary>
		public virtual object getAllArmorEffects(int armorId)
		{
			if ((!global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Have no armor with id: ", global::haxe.lang.Runtime.toString(armorId)), default(global::haxe.lang.Null<object>)));
			}
			
			object armor = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId)), true);
			// An armor without a `slots` field returns null, not an empty result from the amulets
			// module.
			if ((!global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(armor, "slots")) ))))
			{
				return default(object);
			}
			
			object slots = global::haxe.lang.Runtime.getField(armor, "slots", 2127323317, true);
			global::mimevel.modules.AmuletsModule amuletsModule = this.amulets;
			global::haxe.root.Array<object> amulets = new global::haxe.root.Array<object>(new object[]{});
			{
				int slotIndex = 0;
				// The slots are listed in `orderedKeys` order, so the amulets reach the amulets
				// module in a stable order.
				global::haxe.root.Array<object> slotNames = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(slots);
				while (((slotIndex < slotNames.length)))
				{
					string slotName = global::haxe.lang.Runtime.toString(slotNames[slotIndex]);
					 ++slotIndex;
					amulets.push(global::haxe.root.Reflect.field(slots, slotName));
				}
				
			}
			
			return amuletsModule.getAllArmorEffects(amulets);
		}
		
		
		/// <summary>
		/// Deletes an armor record from forge storage, first taking it off its dragon, so that the
		/// dragon is not left with an `armor_id` pointing at a deleted item.
		/// </summary>
		public virtual void removeArmor(object armor, double time)
		{
			// Unwearing also logs the event and refreshes tokens and team power for the dragon.
			if (global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(armor, "dragon_id")) )))
			{
				this.unwearArmor(global::haxe.lang.Runtime.toInt(((object) (global::haxe.lang.Runtime.getField(armor, "dragon_id", 27282887, true)) )), time);
			}
			
			// The storage key is built from the record's own `item_id`, so the caller passes the
			// record itself, not an id.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(armor, "item_id", 1602280135, true)) ))), default(object));
		}
		
		
		/// <summary>
		/// Destroys two armors of the same rarity and creates one new armor. Its rarity is drawn
		/// from the merge weights, its type is chosen from the combined elements of both inputs,
		/// and its level is the higher of the two input levels. The player pays the per-rarity
		/// merge cost.
		/// </summary>
		public virtual void mergeArmors(int armorId1, int armorId2, bool buyForRealBalance, double time)
		{
			if ((!global::haxe.root.globals.context.map.items.hasMapItemOfType("smeltery")))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Отсутствует плавильня", default(global::haxe.lang.Null<object>)));
			}
			
			// Merging an armor with itself is refused before any storage is read.
			if ((armorId1 == armorId2))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat("Нельзя производить слияние доспеха с самим собой: ", global::haxe.lang.Runtime.toString(armorId1)), default(global::haxe.lang.Null<object>)));
			}
			
			object armor1 = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId1)), true);
			object armor2 = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(armorId2)), true);
			object armorDef1 = this.getArmorDef(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor1, "type_id", 2027188096, true)), armorId1);
			object armorDef2 = this.getArmorDef(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor2, "type_id", 2027188096, true)), armorId2);
			// Both definitions must have the same `rarity` string; the error lists each type with
			// its rarity.
			if ((!string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armorDef1, "rarity", 976735275, true)), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armorDef2, "rarity", 976735275, true)))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Нельзя производить слияние доспехов разной редкости: ", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor1, "type_id", 2027188096, true))), "="), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armorDef1, "rarity", 976735275, true))), ", "), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor2, "type_id", 2027188096, true))), "="), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armorDef2, "rarity", 976735275, true))), default(global::haxe.lang.Null<object>)));
			}
			
			// Both levels are read before removal, because the records are deleted next; a missing
			// level counts as 1.
			global::haxe.lang.Null<int> armorLevel1 = ((global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(armor1, "level")) ))) ? (global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.lang.Runtime.getField(armor1, "level", 1919096196, true)) ))) : (new global::haxe.lang.Null<int>(1, true)));
			
			global::haxe.lang.Null<int> armorLevel2 = ((global::haxe.lang.Runtime.toBool(((object) (global::haxe.root.Reflect.hasField(armor2, "level")) ))) ? (global::haxe.lang.Null<object>.ofDynamic<int>(((object) (global::haxe.lang.Runtime.getField(armor2, "level", 1919096196, true)) ))) : (new global::haxe.lang.Null<int>(1, true)));
			
			// Both inputs are removed, and unworn if needed, before the charge and before the
			// result is created.
			this.removeArmor(armor1, time);
			this.removeArmor(armor2, time);
			// Merge settings are per rarity, under `dlf.armor_augment`'s sibling
			// `dlf.armor_merge.<rarity>`, and supply both `cost` and `weights`.
			object mergeSettings = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("dlf") ), ((string) ("armor_merge") ), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armorDef1, "rarity", 976735275, true))}))) ));
			global::haxe.root.globals.context.market.buy(null, global::haxe.lang.Runtime.getField(mergeSettings, "cost", 1103412813, true), null, new global::haxe.lang.Null<bool>(buyForRealBalance, true));
			// A rarity is drawn from the weights first, and the result type is then chosen for
			// that rarity from the two input definitions.
			string resultArmorTypeId = this.calculateMergeResult(armorDef1, armorDef2, this.getRandomRarity(global::haxe.lang.Runtime.getField(mergeSettings, "weights", 1878841339, true)));
			// The new armor is created by the forge module, which returns its id.
			int resultArmorId = global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.globals.context.forge.createForgeItem("armor", resultArmorTypeId, new global::haxe.lang.Null<bool>(false, true))) ));
			// The result keeps the higher input level. Example: levels 3 and 5 give a level 5
			// armor.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("forge_storage.items.", global::haxe.lang.Runtime.toString(resultArmorId)), ".level"), (((armorLevel1.@value > armorLevel2.@value) ? (armorLevel1).toDynamic() : (armorLevel2).toDynamic())));
		}
		
		
		/// <summary>
		/// Chooses a result armor type of rarity `rarity` for a merge. If the drawn rarity ranks
		/// above the inputs' rarity in `Rarity_Impl_.order`, a random type is picked whose elements
		/// all lie within the inputs' combined elements and that has `can_be_merge_result`.
		/// Otherwise it tries the filter closure from the full element count down to 1.
		/// </summary>
		public virtual string calculateMergeResult(object armor1Def, object armor2Def, string rarity)
		{
			// Every armor definition is read, keyed by type id.
			object allArmors = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{((string) ("armor") )}))) ));
			global::haxe.root.Array<object> possibleArmors = new global::haxe.root.Array<object>(new object[]{});
			{
				int index = 0;
				global::haxe.root.Array<object> armorIds = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(allArmors);
				while (((index < armorIds.length)))
				{
					string armorId = global::haxe.lang.Runtime.toString(armorIds[index]);
					 ++index;
					// Collects every type id whose `rarity` matches the drawn rarity, whatever its
					// elements.
					if (string.Equals(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.field(allArmors, armorId), "rarity", 976735275, true)), rarity))
					{
						possibleArmors.push(armorId);
					}
					
				}
				
			}
			
			global::haxe.root.Array<object> result = possibleArmors;
			// OR of both inputs' elements. Example: 0b0001 | 0b0010 gives 0b0011.
			int mergeResultElementTypes = ((int) (global::haxe.lang.Runtime.getField_f(armor1Def, "element_types", 880876406, true)) ) | ((int) (global::haxe.lang.Runtime.getField_f(armor2Def, "element_types", 880876406, true)) );
			string mergeResultRarity = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(armor1Def, "rarity", 976735275, true));
			// Compares positions in the rarity order; a higher index for the drawn rarity than for
			// the inputs' rarity takes the upgrade branch.
			if ((((global::haxe.root.Array<object>) (global::mimevel._DefTypes.Rarity_Impl_.order) ).indexOf(((object) (rarity) ), default(global::haxe.lang.Null<int>))) > ((global::haxe.root.Array<object>) (global::mimevel._DefTypes.Rarity_Impl_.order) ).indexOf(((object) (mergeResultRarity) ), default(global::haxe.lang.Null<int>)))
			{
				global::haxe.root.Array<object> upgradeResult = new global::haxe.root.Array<object>(new object[]{});
				{
					int resultIndex = 0;
					while (((resultIndex < result.length)))
					{
						string armor = global::haxe.lang.Runtime.toString(result[resultIndex]);
						 ++resultIndex;
						object armorDef = global::haxe.root.Reflect.field(allArmors, armor);
						int armorElementTypes = ((int) (global::haxe.lang.Runtime.getField_f(armorDef, "element_types", 880876406, true)) );
						// Skips a candidate that has any element bit outside the merged mask.
						// Example: merged 0b0011 and candidate 0b0101 give (0b0001 ^ 0b0101) =
						// 0b0100 ≠ 0, so it is skipped; candidate 0b0010 gives 0 and is kept.
						if ((((mergeResultElementTypes & armorElementTypes) ^ armorElementTypes) != 0))
						{
							continue;
						}
						
						// Only types flagged `can_be_merge_result` can come out of an upgrade.
						if ((!global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(armorDef, "can_be_merge_result", 857904273, true))))
						{
							continue;
						}
						
						upgradeResult.push(armor);
					}
					
				}
				
				// If no candidate passes both filters, the merge fails with an error that names
				// the rarity.
				if ((upgradeResult.length == 0))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Отсутствуют доспехи более высокой редкости (", rarity), ") для выбора"), default(global::haxe.lang.Null<object>)));
				}
				
				// The random draw is scaled by the number of candidates and truncated. Example: a
				// draw of 0.6 with 3 candidates gives index 1.
				return global::haxe.lang.Runtime.toString(upgradeResult[((int) (((double) (global::haxe.root.globals.context.random.get_random()) * upgradeResult.length) ))]);
			}
			
			// The closure captures the merged mask, all definitions, both input definitions and
			// the same-rarity list, and is called with an element count.
			global::haxe.lang.Function suitableArmorsWithElementFilter = new global::mimevel.modules.Armors_calculateMergeResult_506__Fun(mergeResultElementTypes, allArmors, armor2Def, armor1Def, result);
			// Tries element counts from the merged mask's count down to 1, so an answer at a
			// larger count is preferred.
			int i = global::mimevel.modules.Dragons.countElements(mergeResultElementTypes);
			for (; ((i > 0)); --i)
			{
				// The closure takes the count as a double and returns a type id, or null when
				// nothing fits that count.
				string candidate = global::haxe.lang.Runtime.toString(suitableArmorsWithElementFilter.__hx_invoke1_o(((double) (i) ), global::haxe.lang.Runtime.undefined));
				// The first non-null candidate is returned; a null result moves on to the next
				// smaller count.
				if ((!string.Equals(candidate, default(string))))
				{
					return candidate;
				}
				
			}
			
			// Reached when every count from the highest down to 1 gave null.
			throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Отсутствуют доспехи той же редкости (", rarity), ") для выбора"), default(global::haxe.lang.Null<object>)));
		}
		
		
		/// <summary>
		/// Weighted random pick of a rarity key from `weights`, a map of rarity to an integer
		/// weight. It sums the weights, scales one random draw by the total, and returns the first
		/// key whose running sum is above the draw.
		/// </summary>
		public virtual string getRandomRarity(object weights)
		{
			// Keys are taken in `orderedKeys` order; both passes below use this same order, so the
			// running sums line up with the total.
			global::haxe.root.Array<object> raritiesWithNonZeroProbability = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(weights);
			int totalProbability = ((int) (0) );
			{
				int index = 0;
				while (((index < raritiesWithNonZeroProbability.length)))
				{
					string rarity = global::haxe.lang.Runtime.toString(raritiesWithNonZeroProbability[index]);
					 ++index;
					// The first pass only computes the total weight.
					totalProbability = ((int) (((int) (totalProbability) + ((int) (global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.Reflect.field(weights, rarity)) )))) )) );
				}
				
			}
			
			// Example: weights {common: 70, rare: 30} give a total of 100, and a draw of 0.8
			// becomes 80.
			double random = global::haxe.root.globals.context.random.get_random() * ((double) (totalProbability) );
			// The total is reset so the second pass can reuse it as the running sum.
			totalProbability = ((int) (0) );
			{
				int index1 = 0;
				while (((index1 < raritiesWithNonZeroProbability.length)))
				{
					string rarity1 = global::haxe.lang.Runtime.toString(raritiesWithNonZeroProbability[index1]);
					 ++index1;
					totalProbability = ((int) (((int) (totalProbability) + ((int) (global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.Reflect.field(weights, rarity1)) )))) )) );
					// Continuing the example: the running sum 70 is not above 80, while 100 is, so
					// "rare" is returned; a draw of 0.5 (50) would stop at "common".
					if ((random < totalProbability))
					{
						return rarity1;
					}
					
				}
				
			}
			
			// Reached only if no running sum exceeds the draw, for example when all weights are 0.
			throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("This should never have happened", default(global::haxe.lang.Null<object>)));
		}
		
		
		/// <summary>
		/// Dynamic field write used by the Haxe runtime; the only field handled here is `amulets`,
		/// and every other hash goes to the base object.
		/// </summary>
		public override object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			switch (hash)
			{
				// Stores the value as the amulets helper, cast to `AmuletsModule`, and returns it
				// as the result of the assignment.
				case 2082096833:
				{
					this.amulets = ((global::mimevel.modules.AmuletsModule) (@value) );
					return @value;
				}
				
				
				// Unknown hashes are handed to `HxObject`, which decides what happens with them.
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dynamic field read. Method names return a `Closure` bound to this instance, `amulets`
		/// returns the field itself, and anything else is resolved by the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				// Each closure carries the method name and the same hash, so `__hx_invokeField`
				// can dispatch a later call to it.
				case 770278541:
				{
					return new global::haxe.lang.Closure(this, "calculateArmorAttackByDef", 770278541);
				}
				
				
				case 915220327:
				{
					return new global::haxe.lang.Closure(this, "calculateArmorDefenseByDef", 915220327);
				}
				
				
				case 745035745:
				{
					return new global::haxe.lang.Closure(this, "calculateArmorAttack", 745035745);
				}
				
				
				case 526099271:
				{
					return new global::haxe.lang.Closure(this, "calculateArmorDefense", 526099271);
				}
				
				
				// `amulets` is the only data field read here; every other case returns a bound
				// method.
				case 2082096833:
				{
					return this.amulets;
				}
				
				
				case 774444416:
				{
					return new global::haxe.lang.Closure(this, "wearArmor", 774444416);
				}
				
				
				case 725836128:
				{
					return new global::haxe.lang.Closure(this, "getArmorElements", 725836128);
				}
				
				
				case 869243911:
				{
					return new global::haxe.lang.Closure(this, "unwearArmor", 869243911);
				}
				
				
				case 1813943071:
				{
					return new global::haxe.lang.Closure(this, "checkElements", 1813943071);
				}
				
				
				case 1278229771:
				{
					return new global::haxe.lang.Closure(this, "checkHasSmeltery", 1278229771);
				}
				
				
				case 37212224:
				{
					return new global::haxe.lang.Closure(this, "getElementSlotsCount", 37212224);
				}
				
				
				case 1333847435:
				{
					return new global::haxe.lang.Closure(this, "insertAmulet", 1333847435);
				}
				
				
				case 2071864817:
				{
					return new global::haxe.lang.Closure(this, "getAvailableSlot", 2071864817);
				}
				
				
				case 1210128598:
				{
					return new global::haxe.lang.Closure(this, "removeAmulet", 1210128598);
				}
				
				
				case 38139349:
				{
					return new global::haxe.lang.Closure(this, "tryWearArmorWithoutAmulet", 38139349);
				}
				
				
				case 546234172:
				{
					return new global::haxe.lang.Closure(this, "getArmorDef", 546234172);
				}
				
				
				case 768792531:
				{
					return new global::haxe.lang.Closure(this, "getMaxArmorLevel", 768792531);
				}
				
				
				case 120489134:
				{
					return new global::haxe.lang.Closure(this, "augmentArmor", 120489134);
				}
				
				
				case 1859635485:
				{
					return new global::haxe.lang.Closure(this, "calculateRequiredXP", 1859635485);
				}
				
				
				case 335048987:
				{
					return new global::haxe.lang.Closure(this, "calculateAugmentBaseGameBalanceCost", 335048987);
				}
				
				
				case 328027854:
				{
					return new global::haxe.lang.Closure(this, "getAllArmorEffects", 328027854);
				}
				
				
				case 599755675:
				{
					return new global::haxe.lang.Closure(this, "removeArmor", 599755675);
				}
				
				
				case 1765868:
				{
					return new global::haxe.lang.Closure(this, "mergeArmors", 1765868);
				}
				
				
				case 1410214383:
				{
					return new global::haxe.lang.Closure(this, "calculateMergeResult", 1410214383);
				}
				
				
				case 889953348:
				{
					return new global::haxe.lang.Closure(this, "getRandomRarity", 889953348);
				}
				
				
				// Unmatched hashes, including those of the static members, are resolved by the
				// base class.
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 526099271:
				{
					return this.calculateArmorDefense(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
				}
				
				
				case 745035745:
				{
					return this.calculateArmorAttack(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
				}
				
				
				case 915220327:
				{
					return this.calculateArmorDefenseByDef(((object) (dynargs[0]) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
				}
				
				
				case 770278541:
				{
					return this.calculateArmorAttackByDef(((object) (dynargs[0]) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
				}
				
				
				// Void methods leave the switch with `break` and reach the final return, so a
				// dynamic caller gets null.
				case 774444416:
				{
					this.wearArmor(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toDouble(dynargs[2]));
					break;
				}
				
				
				case 725836128:
				{
					return this.getArmorElements(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 869243911:
				{
					this.unwearArmor(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 1813943071:
				{
					return this.checkElements(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
				}
				
				
				case 1278229771:
				{
					this.checkHasSmeltery();
					break;
				}
				
				
				case 37212224:
				{
					return this.getElementSlotsCount(global::haxe.lang.Runtime.toInt(dynargs[0]));
				}
				
				
				case 1333847435:
				{
					this.insertAmulet(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toInt(dynargs[2]), global::haxe.lang.Runtime.toBool(dynargs[3]));
					break;
				}
				
				
				case 2071864817:
				{
					return this.getAvailableSlot(global::haxe.lang.Runtime.toInt(dynargs[0]));
				}
				
				
				case 1210128598:
				{
					this.removeAmulet(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toBool(dynargs[2]), global::haxe.lang.Runtime.toDouble(dynargs[3]));
					break;
				}
				
				
				case 38139349:
				{
					this.tryWearArmorWithoutAmulet(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 546234172:
				{
					return this.getArmorDef(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]));
				}
				
				
				case 768792531:
				{
					return this.getMaxArmorLevel(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 120489134:
				{
					this.augmentArmor(global::haxe.lang.Runtime.toInt(dynargs[0]), ((global::haxe.root.Array<int>) (global::haxe.root.Array<object>.__hx_cast<int>(((global::haxe.root.Array) (dynargs[1]) ))) ), global::haxe.lang.Runtime.toBool(dynargs[2]), global::haxe.lang.Runtime.toDouble(dynargs[3]));
					break;
				}
				
				
				case 1859635485:
				{
					return this.calculateRequiredXP(((object) (dynargs[0]) ), global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toString(dynargs[2]));
				}
				
				
				case 335048987:
				{
					return this.calculateAugmentBaseGameBalanceCost(global::haxe.lang.Runtime.toInt(dynargs[0]));
				}
				
				
				case 328027854:
				{
					return this.getAllArmorEffects(global::haxe.lang.Runtime.toInt(dynargs[0]));
				}
				
				
				case 599755675:
				{
					this.removeArmor(((object) (dynargs[0]) ), global::haxe.lang.Runtime.toDouble(dynargs[1]));
					break;
				}
				
				
				case 1765868:
				{
					this.mergeArmors(global::haxe.lang.Runtime.toInt(dynargs[0]), global::haxe.lang.Runtime.toInt(dynargs[1]), global::haxe.lang.Runtime.toBool(dynargs[2]), global::haxe.lang.Runtime.toDouble(dynargs[3]));
					break;
				}
				
				
				case 1410214383:
				{
					return this.calculateMergeResult(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), global::haxe.lang.Runtime.toString(dynargs[2]));
				}
				
				
				case 889953348:
				{
					return this.getRandomRarity(((object) (dynargs[0]) ));
				}
				
				
				// Unknown hashes are passed to the base class together with the original
				// arguments.
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			// Reached only after a void method's `break`; every other case returns inside the
			// switch.
			return default(object);
		}
		
		/// <summary>
		/// Reports the instance fields for reflection: `amulets` first, then whatever the base
		/// class adds.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("amulets");
			{
				// The base class appends its own fields to the same array after `amulets`.
				base.__hx_getFields(baseArr);
			}
			
		}
		
		
	}
	
}
