/*
 * Pays out the reward attached to one condition of an achievement quest. execute first validates
 * args: condition_id and quest_id must be strings, and time is optional but must be a positive
 * number. It then looks the quest up in defs and requires its achievement flag. The condition's
 * rewards are read from complete.conditions in the quest definition, and their resources go to the
 * player through change_resource_balance with a collect-achievement reason. Progress lives in
 * storage under quests.accepted.<quest_id>.conditions.<condition_id>, and its reward_collected
 * flag is set to true at the end.
 */
using System;
using System.Linq;
using mimevel;
using mimevel.core;
using mimevel.modules;
using mimevel.modules._Reason;

namespace mimevel.commands.first_line
{
	public class CollectAchievementRewardCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// The EmptyObject overload skips __hx_ctor, while the parameterless one calls it; that
		/// body is empty, so both constructors leave the object in the same state.
		/// </summary>
		public CollectAchievementRewardCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public CollectAchievementRewardCommand()
		{
			global::mimevel.commands.first_line.CollectAchievementRewardCommand.__hx_ctor_mimevel_commands_first_line_CollectAchievementRewardCommand(this);
		}
		
		
		public static void __hx_ctor_mimevel_commands_first_line_CollectAchievementRewardCommand(global::mimevel.commands.first_line.CollectAchievementRewardCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Returns this unchanged, whatever T_c is.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return ((object) (this));
		}
		
		public virtual void execute(object args)
		{
			// Each required id is checked for presence before its type, so a missing field and a
			// non-string field raise different errors; for example, quest_id 5 fails the string
			// test.
			if ((!(global::haxe.root.Reflect.hasField(args, "condition_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.condition_id: Отсутствует обязательное поле : condition_id", ((string) (null) )));
			}
			
			if ((! (global::haxe.lang.Runtime.getField(args, "condition_id", 1327512383, true) is string)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.condition_id: Значение должно быть строкой", ((string) (null) )));
			}
			
			if ((!(global::haxe.root.Reflect.hasField(args, "quest_id"))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.quest_id: Отсутствует обязательное поле : quest_id", ((string) (null) )));
			}
			
			if ((! (global::haxe.lang.Runtime.getField(args, "quest_id", 648609624, true) is string)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.quest_id: Значение должно быть строкой", ((string) (null) )));
			}
			
			// time is optional. When present, it must be a double, int or uint and greater than 0,
			// so 0, -1 or "10" are rejected, while an absent time passes both checks.
			bool time_field = global::haxe.root.Reflect.hasField(args, "time");
			bool condition = false;
			if (time_field)
			{
				bool cond_type_1 = false;
				object time = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
				cond_type_1 = ( ( (time is double) || (time is int) ) || (time is uint) );
				condition = ! (cond_type_1);
			}
			
			if ((time_field && condition))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null) )));
			}
			
			if ((time_field && global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.getField(args, "time", 1291635725, true), 0) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null) )));
			}
			
			string quest_id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "quest_id", 648609624, true));
			string condition_id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "condition_id", 1327512383, true));
			// The quest definition is looked up in defs at ["quests", quest_id] and copied with
			// CopyObject.copyObject before its fields are read.
			object questInfo = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]{"quests", quest_id})));
			// Throws unless the quest definition has an achievement field whose value is true; a
			// missing field short-circuits the test to false.
			if ((!(new global::haxe.lang.Null<bool>(global::haxe.root.Reflect.hasField(questInfo, "achievement") && ( (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.lang.Runtime.getField(questInfo, "achievement", 1589428335, true)).value) ), true).@value)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Not an achievement", ((string) (null) )));
			}
			
			
			// The condition is found by name in questInfo.complete.conditions. When it is missing
			// or lists no rewards, execute returns quietly and writes nothing.
			object achiveMentConditionInfo = global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(questInfo, "complete", 2143813817, true), "conditions", 825785976, true), condition_id);
			if (((achiveMentConditionInfo == null) || (!(global::haxe.root.Reflect.hasField(achiveMentConditionInfo, "rewards")))))
			{
				return ;
			}
			
			
			object rewards = global::haxe.lang.Runtime.getField(achiveMentConditionInfo, "rewards", 733865508, true);
			// Only the resources part of rewards is credited here, and only when that part is not
			// null.
			if ((!(object.ReferenceEquals(global::haxe.lang.Runtime.getField(rewards, "resources", 967890917, true), null))))
			{
				global::haxe.root.globals.context.player.change_resource_balance(global::haxe.lang.Runtime.getField(rewards, "resources", 967890917, true), true, global::mimevel.modules._Reason.Reason_Impl_.CreateCollectAchievementReward(quest_id), default(global::haxe.root.Array<string>), new global::haxe.lang.Null<bool>(true, true));
			}
			
			
			// Storage must hold the quest under quests.accepted.<quest_id> and the condition under
			// its conditions map; otherwise an error is thrown.
			if ((!(global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id)))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("can\'t collect reward from completed achievement", ((string) (null) )));
			}
			
			if ((!(global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), ".conditions."), condition_id)))))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Condition state ", condition_id), " for quest "), quest_id), " does not exist"), ((string) (null) )));
			}
			
			// A reward_collected flag that exists and is true throws. A missing or false flag lets
			// execution continue to the write below.
			if (global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), ".conditions."), condition_id), ".reward_collected")))
			{
				if (global::haxe.lang.Null<object>.ofDynamic<bool>(global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), ".conditions."), condition_id), ".reward_collected"), true)).@value)
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("already collected reward for this achievement stage", ((string) (null) )));
				}
				
			}
			
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), ".conditions."), condition_id), ".reward_collected"), true);
		}
		
		
		/// <summary>
		/// Resolves execute by its field hash to a bound Closure for dynamic access; every other
		/// name goes to the base class.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			int fieldHash = hash;
			switch (fieldHash)
			{
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		
		/// <summary>
		/// Dynamic calls to execute pass the first dynamic argument and return null; other names
		/// fall back to the base class.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			int fieldHash = hash;
			switch (fieldHash)
			{
				case 1275922997:
				{
					this.execute(dynargs[0]);
					return null;
				}
				
			}
			
			return base.__hx_invokeField(field, hash, dynargs);
		}
		
		
	}
}
