/*
 * Validates a request to publish a social stream post, decides whether it is allowed, builds a
 * share payload from definitions data and starts a "sharing" service with it. execute checks each
 * field's type, then asks isValid, which returns a ValidResult: Success lets it continue, Skip
 * ends it silently and Failure throws with the reason. On success execute looks up post settings
 * in context.defs, increments the options.last_post_id counter in storage and marks
 * options.sharing.<stream_type>.<action_id> with the new id. isValid checks that marker, so a
 * repeated action is skipped, except win_fight, which it accepts before that check. __hx_getField
 * and __hx_invokeField expose both methods by name hash.
 */
using System;
using haxe.lang;
namespace mimevel.commands.first_line{
	/// <summary>
	/// Сервис для публикации Social Stream информации.
	/// Использует данные из defs.sharing_settings.sharing_settings_data для получения описания сообщения, а так же для фильтра публикаций.
	/// </summary>
	public class SharingCommand : global::haxe.lang.HxObject, global::haxe.lang.IHxObject, global::haxe.lang.IGenericObject, global::mimevel.core.ICommand, global::mimevel.core.ICommand<object>
	{
		/// <summary>
		/// Takes the runtime's empty marker and runs no setup; the parameterless constructor calls
		/// the static __hx_ctor method, which has nothing to initialize.
		/// </summary>
		public    SharingCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		public    SharingCommand()
		{
			global::mimevel.commands.first_line.SharingCommand.__hx_ctor_mimevel_commands_first_line_SharingCommand(this);
		}
		
		
		public static    void __hx_ctor_mimevel_commands_first_line_SharingCommand(global::mimevel.commands.first_line.SharingCommand __hx_this)
		{
		}
		
		/// <summary>
		/// Returns this same instance for any type argument.
		/// </summary>
		public virtual object mimevel_core_ICommand_cast<T_c>()
		{
			return this;
		}
		
		
		public virtual    void execute(object args)
		{
			// Fields are checked in a fixed order and each failure throws a wrapped Error naming
			// the field; every field here, time included, is required.
			if (!global::haxe.root.Reflect.hasField(args, "action_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.action_id: Отсутствует обязательное поле : action_id", ((string) (null))));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "action_id", 296086532, true) is global::System.String))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.action_id: Значение должно быть строкой", ((string) (null))));
			}
			
			if (!global::haxe.root.Reflect.hasField(args, "network_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.network_id: Отсутствует обязательное поле : network_id", ((string) (null))));
			}
			
			// network_id passes at once if it is an Int32 or UInt32 or the runtime treats it as an
			// integer.
			bool cond = (((global::haxe.lang.Runtime.getField(args, "network_id", 1692487180, true) is global::System.Int32) || (global::haxe.lang.Runtime.getField(args, "network_id", 1692487180, true) is global::System.UInt32) || global::haxe.lang.Runtime.isInt(global::haxe.lang.Runtime.getField(args, "network_id", 1692487180, true))));
			bool cond2 = !(cond);
			bool cond3 = false;
			if (cond2)
			{
				bool cond4 = false;
				object tmp = global::haxe.lang.Runtime.getField(args, "network_id", 1692487180, true);
				// Otherwise a number passes only without a fractional part: 7.0 % 1 is 0 and
				// passes, 7.5 % 1 is 0.5 and throws, and a string such as "7" throws.
				cond4 = ((tmp is global::System.Double || (tmp is global::System.Int32) || (tmp is global::System.UInt32)));
				bool cond5 = false;
				if (cond4)
				{
					cond5 = ((((double) (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(args, "network_id", 1692487180, true))) ) % ((double) (1) )) == 0);
				}
				
				bool cond6 = (cond4 && cond5);
				cond3 = !(cond6);
			}
			
			bool cond7 = (cond2 && cond3);
			if (cond7)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.network_id: Значение должно быть целым", ((string) (null))));
			}
			
			if (!global::haxe.root.Reflect.hasField(args, "stream_type"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.stream_type: Отсутствует обязательное поле : stream_type", ((string) (null))));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "stream_type", 1555212825, true) is global::System.String))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.stream_type: Значение должно быть строкой", ((string) (null))));
			}
			
			if (!global::haxe.root.Reflect.hasField(args, "target_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.target_id: Отсутствует обязательное поле : target_id", ((string) (null))));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "target_id", 1765779273, true) is global::System.String))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.target_id: Значение должно быть строкой", ((string) (null))));
			}
			
			if (!global::haxe.root.Reflect.hasField(args, "time"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Отсутствует обязательное поле : time", ((string) (null))));
			}
			
			bool cond8 = false;
			object tmp2 = global::haxe.lang.Runtime.getField(args, "time", 1291635725, true);
			// Only Double, Int32 and UInt32 count as numbers here.
			cond8 = ((tmp2 is global::System.Double || (tmp2 is global::System.Int32) || (tmp2 is global::System.UInt32)));
			if (!(cond8))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть числом", ((string) (null))));
			}
			
			// time must be strictly positive, so 0 throws.
			if (((int) (global::haxe.lang.Runtime.compare(((double) (((double) (global::haxe.lang.Runtime.getField_f(args, "time", 1291635725, true)) )) ), 0)) <= 0))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.time: Значение должно быть больше 0", ((string) (null))));
			}
			
			if (!global::haxe.root.Reflect.hasField(args, "user_hybrid_id"))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.user_hybrid_id: Отсутствует обязательное поле : user_hybrid_id", ((string) (null))));
			}
			
			if (!(global::haxe.lang.Runtime.getField(args, "user_hybrid_id", 1881791498, true) is global::System.String))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("args.user_hybrid_id: Значение должно быть строкой", ((string) (null))));
			}
			
			object settings = default(object);
			// stream_type is lowercased here and again below, so "UP_LEVEL" and "up_level" select
			// the same rules and the same storage marker; action_id is used as given.
			global::mimevel.commands.first_line._SharingCommand.ValidResult isValidResult = this.isValid(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "stream_type", 1555212825, true)).ToLowerInvariant(), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "action_id", 296086532, true)));
			
			// Index 0 is Success, 1 Skip, 2 Failure; Skip returns before any storage write, so a
			// repeated share leaves the counter unchanged.
			switch (isValidResult.index)
			{
				case 0:
				{
					
					break;
				}
				
				
				case 1:
				{
					return;
				}
				
				
				case 2:
				{
					// A Failure carries its message in params[0], which becomes the thrown Error's
					// message.
					string reason = ((string) (global::haxe.lang.Runtime.toString(isValidResult.@params[0])) );
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(reason, ((string) (null))));
				}
				
			}
			
			string stream_type = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "stream_type", 1555212825, true)).ToLowerInvariant();
			// An entry under sharing_settings.sharing_settings_data for the stream type takes
			// priority over every per-type lookup below.
			if (global::haxe.lang.Runtime.callField(global::haxe.root.globals.context.defs, "searchProperty", 1512786909, new global::haxe.root.Array<object>(new object[]{new global::haxe.root.Array<object>(new object[]{((string) (((string) ("sharing_settings") ))), ((string) (((string) ("sharing_settings_data") ))), ((string) (stream_type))})})) != null)
			{
				settings = global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.callField(global::haxe.root.globals.context.defs, "searchProperty", 1512786909, new global::haxe.root.Array<object>(new object[]{new global::haxe.root.Array<object>(new object[]{((string) (((string) ("sharing_settings") ))), ((string) (((string) ("sharing_settings_data") ))), ((string) (stream_type))})})));
			}
			else if (global::System.String.Equals(stream_type, "up_level"))
			{
				// For up_level, action_id is the level number and settings come from the levels
				// list at index level - 1: action_id "3" reads levels[2].sharing; isValid has
				// already rejected levels at or below 0 and above the player's level.
				global::haxe.lang.Null<int> level = global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "action_id", 296086532, true)));
				global::haxe.root.Array<object> levelInfos = ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.callField(global::haxe.root.globals.context.defs, "searchProperty", 1512786909, new global::haxe.root.Array<object>(new object[]{new global::haxe.root.Array<object>(new object[]{((string) (((string) ("levels") )))})})) )) ))) ))) );
				settings = global::haxe.lang.Runtime.getField(levelInfos[((int) ((level).value - 1) )], "sharing", 1758102492, true);
			}
			else if (global::System.String.Equals(stream_type, "complete_quest"))
			{
				settings = global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.callField(global::haxe.root.globals.context.defs, "searchProperty", 1512786909, new global::haxe.root.Array<object>(new object[]{new global::haxe.root.Array<object>(new object[]{((string) (((string) ("quests") ))), ((string) (global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "action_id", 296086532, true)))), ((string) (((string) ("sharing") )))})})));
			}
			else if (global::System.String.Equals(stream_type, "get_achievement"))
			{
				// For get_achievement, action_id has the form quest_id,condition_id and only the
				// quest part selects the settings: "q7,c2" reads quests.q7.sharing.
				string quest_id = global::haxe.lang.Runtime.toString(global::haxe.lang.StringExt.split(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "action_id", 296086532, true)), ",")[0]);
				settings = global::haxe.root.CopyObject.copyObject<object>(global::haxe.lang.Runtime.callField(global::haxe.root.globals.context.defs, "searchProperty", 1512786909, new global::haxe.root.Array<object>(new object[]{new global::haxe.root.Array<object>(new object[]{((string) (((string) ("quests") ))), ((string) (quest_id)), ((string) (((string) ("sharing") )))})})));
			}
			
			double expire_hours = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(settings, "expire_hours", 102443823, false));
			object resources = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(settings, "rewards", 733865508, false), "resources", 967890917, false);
			int click_limit = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(settings, "click_limit", 1800751300, false));
			// expire_hours is turned into milliseconds and added to time: time 1000 with
			// expire_hours 24 gives 1000 + 24 * 3,600,000 = 86,401,000.
			double expire_date = global::haxe.lang.Runtime.getField_f(args, "time", 1291635725, true) + (expire_hours * 60 * 60 * 1000);
			object social_data = default(object);
			// The social payload holds the fixed string collect_facebook_reward, the reward
			// resources from settings and the user_hybrid_id.
			social_data = new global::haxe.lang.DynamicObject(new int[]{23949643, 186260335, 1628700139}, new object[]{"collect_facebook_reward", resources, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_hybrid_id", 1881791498, true))}, new int[0], new double[0]);
			int last_id = 0;
			// Post ids come from a counter in storage that counts as 0 when absent, so the first
			// post gets id 1.
			if (global::haxe.root.globals.context.storage.has_property("options.last_post_id"))
			{
				last_id = global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("options.last_post_id", true));
			}
			
			last_id++;
			global::haxe.root.globals.context.storage.set_property("options.last_post_id", ((object) (((int) (last_id) )) ));
			// The per-action marker gets the same id and is written only after all checks passed;
			// from then on isValid returns Skip for this stream type and action_id.
			global::haxe.root.globals.context.storage.set_property(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("options.sharing.", stream_type), "."), global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "action_id", 296086532, true))))), ((object) (((int) (last_id) )) ));
			object data = default(object);
			// The service data pairs the user_hybrid_id, the social payload, the literal "share"
			// and target_id with four numbers: post id, click_limit, expire_date and network_id
			// truncated to int.
			data = new global::haxe.lang.DynamicObject(new int[]{1092696173, 1113806378, 1292432058, 1765779273}, new object[]{global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "user_hybrid_id", 1881791498, true)), social_data, "share", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "target_id", 1765779273, true))}, new int[]{386591130, 397316359, 478735815, 1692487180}, new double[]{((double) (last_id) ), ((double) (click_limit) ), expire_date, ((double) (((int) (global::haxe.lang.Runtime.getField_f(args, "network_id", 1692487180, true)) )) )});
			// The service is created after both storage writes, so the counter and marker are
			// already updated when it starts.
			global::haxe.root.globals.context.env.createService("sharing", data);
		}
		
		
		/// <summary>
		/// Decides whether a share is allowed using defs and the player's stored state; it reads
		/// storage but never writes it. The order matters: win_fight succeeds first, then
		/// unsupported types fail, then an existing marker gives Skip, then per-type rules apply.
		/// </summary>
		public virtual    global::mimevel.commands.first_line._SharingCommand.ValidResult isValid(string stream_type, string action_id)
		{
			if (new global::haxe.root.Array<string>(new string[]{"win_fight"}).indexOf(stream_type, default(global::haxe.lang.Null<int>)) > -1)
			{
				return global::mimevel.commands.first_line._SharingCommand.ValidResult.Success;
			}
			
			if (global::haxe.lang.Runtime.callField(global::haxe.root.globals.context.defs, "searchProperty", 1512786909, new global::haxe.root.Array<object>(new object[]{new global::haxe.root.Array<object>(new object[]{((string) (((string) ("sharing_settings") ))), ((string) (((string) ("sharing_settings_data") ))), ((string) (stream_type))})})) == null)
			{
				// A stream type without sharing_settings_data is accepted only if it is one of
				// these five names; one with such data passes this step whatever its name.
				if (new global::haxe.root.Array<string>(new string[]{"complete_league", "complete_tournament", "up_level", "complete_quest", "get_achievement"}).indexOf(stream_type, default(global::haxe.lang.Null<int>)) == -1)
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Unsupported stream_type: ", stream_type)) ));
				}
				
			}
			
			// An existing marker means the action was shared before; returning Skip rather than
			// Failure lets execute stop without an error.
			if (global::haxe.root.globals.context.storage.has_property(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("options.sharing.", stream_type), "."), action_id)))))
			{
				return global::mimevel.commands.first_line._SharingCommand.ValidResult.Skip;
			}
			
			if (global::System.String.Equals(stream_type, "up_level"))
			{
				global::haxe.lang.Null<int> level = global::haxe.root.Std.parseInt(action_id);
				// A missing player.level counts as 0, so every up_level share then fails.
				int player_level = ((global::haxe.root.globals.context.storage.has_property("player.level")) ? (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.level", true))) : (0) );
				// Example: with player level 5, action_id "3" passes, "6" fails as above the
				// player's level, and "0" or "-1" fails as not positive.
				if (((player_level < (level).value || ((level).value <= 0))))
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Invalid level ", global::haxe.lang.Runtime.toString(level.toDynamic()))) ));
				}
				
			}
			else if (global::System.String.Equals(stream_type, "complete_quest"))
			{
				// The quest must have sharing settings in defs and also be marked completed in
				// storage.
				if (global::haxe.lang.Runtime.callField(global::haxe.root.globals.context.defs, "searchProperty", 1512786909, new global::haxe.root.Array<object>(new object[]{new global::haxe.root.Array<object>(new object[]{((string) (((string) ("quests") ))), ((string) (action_id)), ((string) (((string) ("sharing") )))})})) == null)
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Invalid quest ", action_id)) ));
				}
				
				if (!(global::haxe.root.globals.context.storage.has_property(((string) (global::haxe.lang.Runtime.concat("quests.completed.", action_id))))))
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Quest is not completed ", action_id)) ));
				}
				
			}
			else if (global::System.String.Equals(stream_type, "complete_tournament"))
			{
				// action_id has the form tournament_id,top, for example "12,100".
				global::haxe.root.Array<object> splitted = global::haxe.lang.StringExt.split(action_id, ",");
				global::haxe.lang.Null<int> tournament_id = global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(splitted[0]));
				string top = global::haxe.lang.Runtime.toString(splitted[1]);
				if (!(global::haxe.root.globals.context.storage.has_property("player.tournament.config.tournament_id")))
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure("Have no any tournament");
				}
				
				// The parsed id must equal the tournament id stored for the player.
				if (!(global::haxe.lang.Runtime.eq(global::haxe.lang.Runtime.toDouble(global::haxe.root.globals.context.storage.getProperty("player.tournament.config.tournament_id", true)), tournament_id.toDynamic())))
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Invalid tournament ", global::haxe.lang.Runtime.toString(tournament_id.toDynamic()))) ));
				}
				
				// top must be empty, "100" or "1000"; an empty top means no rank limit.
				if (new global::haxe.root.Array<string>(new string[]{"", "100", "1000"}).indexOf(top, default(global::haxe.lang.Null<int>)) == -1)
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure("Invalid top passed in action_id");
				}
				
				if (!(global::haxe.lang.Runtime.toBool(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.has_rank_reward", true))))
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure("Have no any reward");
				}
				
				global::haxe.lang.Null<int> top2 = global::haxe.root.Std.parseInt(top);
				int rank = ((int) (global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.tournament.model.rank", true))) );
				// An empty top parses to no value, so the limit is skipped; with top 100, rank 150
				// fails and rank 80 passes.
				if (((top2.hasValue && !(global::haxe.lang.Runtime.eq(top2.toDynamic(), 0))) && (rank > top2.value)))
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Rank ", global::haxe.lang.Runtime.toString(((object) (((int) (rank) ))))), " is not in top"), global::haxe.lang.Runtime.toString(top2.toDynamic()))) ));
				}
				
			}
			else if (global::System.String.Equals(stream_type, "complete_league"))
			{
				global::haxe.lang.Null<int> stage = global::haxe.root.Std.parseInt(action_id);
				// The parsed stage must equal player.league.stage: "4" passes only when the stored
				// stage is 4.
				if (!(global::haxe.lang.Runtime.eq(stage.toDynamic(), global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.league.stage", true)))))
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Invalid stage ", global::haxe.lang.Runtime.toString(stage.toDynamic()))) ));
				}
				
			}
			else if (global::System.String.Equals(stream_type, "get_achievement"))
			{
				global::haxe.root.Array<object> splitted2 = global::haxe.lang.StringExt.split(action_id, ",");
				// Exactly one comma is required: "q7,c2" gives two parts, while "q7" or "q7,c2,x"
				// fails.
				if (splitted2.length != 2)
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Invalid action_id, must be 'quest_id,condition_id', got ", action_id)) ));
				}
				
				string quest_id = global::haxe.lang.Runtime.toString(splitted2[0]);
				string condition_id = global::haxe.lang.Runtime.toString(splitted2[1]);
				if (global::haxe.lang.Runtime.callField(global::haxe.root.globals.context.defs, "searchProperty", 1512786909, new global::haxe.root.Array<object>(new object[]{new global::haxe.root.Array<object>(new object[]{((string) (((string) ("quests") ))), ((string) (quest_id)), ((string) (((string) ("sharing") )))})})) == null)
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Invalid achievement ", quest_id)) ));
				}
				
				// The condition's reward_collected flag must both exist and be true under the
				// accepted quest in storage.
				if (!(global::haxe.root.globals.context.storage.has_property(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), ".conditions."), condition_id), ".reward_collected")))) || !(global::haxe.lang.Runtime.toBool(global::haxe.root.globals.context.storage.getProperty(((string) (global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("quests.accepted.", quest_id), ".conditions."), condition_id), ".reward_collected"))), true)))))
				{
					return global::mimevel.commands.first_line._SharingCommand.ValidResult.Failure(((string) (global::haxe.lang.Runtime.concat("Achievement reward must be collected ", action_id)) ));
				}
				
			}
			
			// A stream type without its own branch, such as one known only through
			// sharing_settings_data, succeeds here.
			return global::mimevel.commands.first_line._SharingCommand.ValidResult.Success;
		}
		
		
		/// <summary>
		/// Resolves the hashes of isValid and execute to closures bound to this instance; others go
		/// to the base lookup.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1312692402:
				{
					return new global::haxe.lang.Closure(this, "isValid", 1312692402);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// isValid gets both arguments converted to strings and its ValidResult is returned;
		/// execute returns null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1312692402:
				{
					return this.isValid(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 1275922997:
				{
					this.execute(dynargs[0]);
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
		
	}
}
