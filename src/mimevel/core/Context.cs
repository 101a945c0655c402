/*
 * Hosts the shared game logic behind an environment object: it owns the data storage, the query
 * executor and the modules, and it exposes the entry points the environment calls. Commands pass
 * through execute or tryExecute, then executeInternal, which checks command order, time and state
 * hash, and then runCommand, which hands the command to ActionPointOfEntryCommand. Every write
 * path ends by committing or rolling back both the storage and the environment together.
 * Construction publishes the instance as globals.context and routes haxe.Log.trace into the
 * environment log, so one Context is the live one at a time.
 */
using System;

using haxe.lang;
using haxe.root;

namespace mimevel.core
{
	/// <summary>
	/// Central state holder. Most module fields are reached by other code through globals.context,
	/// which the constructor sets.
	/// </summary>
	public class Context : global::haxe.lang.HxObject, global::SharedLogic.IContext
	{
		/// <summary>
		/// Runtime constructor that skips __hx_ctor_mimevel_core_Context, so every field keeps its
		/// default (null or 0).
		/// </summary>
		public Context(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Context(global::SharedLogic.IEnvironment environment)
		{
			global::mimevel.core.Context.__hx_ctor_mimevel_core_Context(this, environment);
		}
		
		
		/// <summary>
		/// Creates the collaborators that exist from the start and picks an API adapter. The other
		/// module fields (random, quest, player, map and so on) are not assigned here; this class
		/// sets them only through __hx_setField.
		/// </summary>
		public static   void __hx_ctor_mimevel_core_Context(global::mimevel.core.Context __hx_this, global::SharedLogic.IEnvironment environment)
		{
			__hx_this.env = environment;
			__hx_this.storage = new global::mimevel.core.DataStorage();
			__hx_this.queryExecutor = new global::mimevel.core.QueryExecutor();
			__hx_this.tracker = new global::mimevel.modules.Tracker();
			__hx_this.inviteGifts = new global::mimevel.modules.InviteGifts();
			__hx_this.actionPointOfEntry = new global::mimevel.commands.ActionPointOfEntryCommand();
			
			// build_id selects the adapter. The adapter lookup below runs only when the
			// environment reports a build.
			string build = global::haxe.lang.Runtime.toString(environment.getInfo("build_id"));
			if (!global::System.String.Equals(build, ((string) (null) )))
			{
				// Looks the build up in the static apiAdapters map, which starts empty, so
				// adapters must be registered before a Context is built for that build.
				__hx_this.apiAdapter = ((global::mimevel.core.APIAdapter) (((global::haxe.ds.StringMap<object>) (((global::haxe.ds.StringMap) (global::mimevel.core.Context.apiAdapters) )) ).get(build).value ));
			}
			
			// Publishes this instance globally. A second Context replaces the first for all code
			// that reads globals.context.
			global::haxe.root.globals.context = __hx_this;
			// Replaces haxe.Log.trace, so every trace call in the program now goes to envTrace and
			// on to env.log.
			global::haxe.Log.trace = new global::haxe.lang.Closure(__hx_this, "envTrace", 1183424344);
		}
		
		
		/// <summary>
		/// Backs the dynamic "db" property, which __hx_getField resolves to this getter.
		/// </summary>
		public   global::mimevel.core.DataStorage get_db()
		{
			return this.storage;
		}
		
		
		public virtual   bool isGuildCommand(string name)
		{
			return global::mimevel.core.Executors.IsGuildCommand(name);
		}
		
		
		public virtual   bool isWorkerCommand(string name)
		{
			return global::mimevel.core.Executors.IsWorkerCommand(name);
		}
		
		
		public virtual   bool isDelayedCommand(string name)
		{
			return global::mimevel.core.Executors.IsDelayedCommand(name);
		}
		
		
		public virtual   bool isServerCommand(string name)
		{
			return global::mimevel.core.Executors.IsServerCommand(name);
		}
		
		
		public virtual   bool isImmediateCommand(string name)
		{
			return global::mimevel.core.Executors.IsImmediateCommand(name);
		}
		
		
		public virtual   bool isSkippableCommand(string name)
		{
			return global::mimevel.core.Executors.IsSkippable(name);
		}
		
		
		/// <summary>
		/// Checks against a fixed list of guild service ids; indexOf returns -1 for ids not in the
		/// list, so any other id gives false.
		/// </summary>
		public virtual   bool isSkippableService(string service_id)
		{
			return new global::haxe.root.Array<object>(new object[]{"guild_create", "guild_respondInvite", "guild_joinOpen", "guild_respondRequest", "guild_kick", "guild_leave", "guild_remove", "guild_privateMessage"}).indexOf(service_id, default(global::haxe.lang.Null<int>)) >= 0;
		}
		
		
		/// <summary>
		/// Asks each result command in turn whether it accepts the service. The guild command is
		/// tried first, so it wins when both accept the same id.
		/// </summary>
		public virtual   string getUseServiceCommandName(string serviceId)
		{
			if (new global::mimevel.commands.first_line.Guild_UseGuildServiceResultCommand().canExecute(serviceId))
			{
				return "Guild_UseGuildServiceResultCommand";
			}
			
			if (new global::mimevel.commands.first_line.UseServiceResultCommand().canExecute(serviceId))
			{
				return "use_service_result";
			}
			
			// Neither command accepts the id, so this throws an error that names the service.
			throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для сервиса ", serviceId), " не найден экзекутор"), ((string) (null) )));
		}
		
		
		/// <summary>
		/// The argument order differs between the two layers: this method takes guildId before
		/// name, while the environment takes name before guildId.
		/// </summary>
		public virtual   void createServerCommand(string guildId, string name, object args)
		{
			this.env.createServerCommand(name, guildId, args);
		}
		
		
		public virtual   void envTrace(object v, object inf)
		{
			string inf1 = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("", global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(inf, "fileName", 1648581351, true))), ":"), global::haxe.lang.Runtime.toString(((int) (global::haxe.lang.Runtime.getField_f(inf, "lineNumber", 1981972957, true)) ))), ": "), global::haxe.root.Std.@string(v));
			// customParams is optional in the position info. When it is present, each entry is
			// converted with Std.string and appended, separated by spaces.
			if (((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(inf, "customParams", 1830310359, true)) ) != null)
			{
				inf1 = global::haxe.lang.Runtime.concat(inf1, global::haxe.lang.Runtime.concat(" ", ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (global::haxe.lang.Runtime.callField(((global::haxe.root.Array) (global::haxe.lang.Runtime.getField(inf, "customParams", 1830310359, true)) ), "map", 5442204, new global::haxe.root.Array<object>(new object[]{new global::haxe.lang.Closure(typeof(global::haxe.root.Std), "string", 288368849)}))) ))) ).join(" ")));
			}
			
			this.env.log(inf1);
		}
		
		
		public virtual   void initDynamic(object definitions, string group)
		{
			this.initDefs(definitions, group);
		}
		
		
		/// <summary>
		/// Same as initDynamic, but the definitions arrive as JSON text and are parsed first.
		/// </summary>
		public virtual   void init(string definitions, string group)
		{
			this.initDefs(new global::haxe.format.JsonParser(definitions).parseRec(), group);
		}
		
		
		/// <summary>
		/// Definitions are installed first. After that the modules, commands and queries are
		/// initialised in that order, and the queries register into queryExecutor. The migration
		/// module is created only here or through __hx_setField, so migrateState needs initDefs to
		/// have run.
		/// </summary>
		public virtual   void initDefs(object definitions, string group)
		{
			this.defs = new global::haxe.root.DefGenerator(definitions, group);
			new global::mimevel.commands.init.InitModulesCommand().execute();
			new global::mimevel.commands.init.InitCommandsCommand().execute();
			new global::mimevel.commands.init.InitQueriesCommand().execute(this.queryExecutor);
			this.migration = new global::mimevel.modules.MigrationModule();
		}
		
		
		public virtual   void setStorageDump(object dump)
		{
			this.storage.setDump(dump);
		}
		
		
		public virtual   void resetStorage()
		{
			// Replaces the storage contents with an empty dynamic object.
			this.storage.setDump(new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{}));
		}
		
		
		public virtual   object getStorageDump()
		{
			return this.storage.getDump();
		}
		
		
		/// <summary>
		/// Changes the definition group on the existing DefGenerator and does not rebuild
		/// definitions, so initDefs must have run first.
		/// </summary>
		public virtual   void updateGroup(string group)
		{
			this.defs.setGroup(group);
		}
		
		
		public virtual   int getMaxStateVersion()
		{
			return 8;
		}
		
		
		/// <summary>
		/// Runs the state migration as one transaction: on success both storage and environment
		/// commit; on any exception both roll back. The reply object carries either the changes or
		/// the error, in the same fields that execute uses.
		/// </summary>
		public virtual   object migrateState()
		{
			try
			{
				this.migration.migrateState();
				// Takes changes straight from storage.commit, so unlike commitDataStorage no
				// apiAdapter transform is applied here.
				global::haxe.root.Array<object> changes = this.storage.commit();
				this.env.commit();
				
				return new global::haxe.lang.DynamicObject(new int[]{1288483075}, new object[]{changes}, new int[]{}, new double[]{});
			}
			catch (System.Exception ex)
			{
				// Stores the exception in haxe.lang.Exceptions and unwraps a HaxeException to the
				// value that was thrown. The same pattern is used in every catch block of this
				// class.
				global::haxe.lang.Exceptions.exception = ex;
				object error = ex;
				if (error is global::haxe.lang.HaxeException) {
					error = ((global::haxe.lang.HaxeException)ex).obj;
				}
				
				object e = error;
				this.storage.rollback();
				this.env.rollback();
				
				// The thrown value is cast to Error without going through extractError, unlike
				// execute.
				return new global::haxe.lang.DynamicObject(new int[]{1932118984}, new object[]{((global::haxe.root.Error) (e) )}, new int[]{}, new double[]{});
			}
		}
		
		
		/// <summary>
		/// Returns the raw definitions, or, when an adapter is set, the adapter's transform of a
		/// copy, so the stored defs are not changed by the transform.
		/// </summary>
		public virtual   object getDefinitions()
		{
			object defs = this.defs.defs;
			if (this.apiAdapter != null)
			{
				defs = this.apiAdapter.transformDefs(global::haxe.root.CopyObject.copyObject<object>(defs));
			}
			
			return defs;
		}
		
		
		/// <summary>
		/// Dry run: validates and runs the command exactly as execute does, then rolls back storage
		/// and environment. The result reports the changes that would have been made, as returned
		/// by rollback, together with the hashes, and last_command_id stays unchanged.
		/// </summary>
		public virtual   object tryExecute(string name, object @params, string hash)
		{
			// A missing time is filled in from the environment clock. The caller's params object
			// is changed in place, here and in executeInternal, which removes command_id.
			if (!global::haxe.root.Reflect.hasField(@params, "time"))
			{
				global::haxe.lang.Runtime.setField(@params, "time", 1291635725, ((object) (this.env.getTime()) ));
			}
			
			object result = new global::haxe.lang.DynamicObject(new int[]{1224700491, 1836776262}, new object[]{name, @params}, new int[]{}, new double[]{});
			try
			{
				// false means a repeated command_id. The result is returned with no changes and no
				// error, and nothing is rolled back because nothing ran.
				if (!this.executeInternal(name, @params, hash, result))
				{
					return result;
				}
				
				global::haxe.root.Array<object> changes = this.storage.rollback();
				this.env.rollback();
				global::haxe.lang.Runtime.setField(result, "changes", 1288483075, changes);
			}
			catch (System.Exception ex)
			{
				global::haxe.lang.Exceptions.exception = ex;
				object error = ex;
				if (error is global::haxe.lang.HaxeException) {
					error = ((global::haxe.lang.HaxeException)ex).obj;
				}
				
				object e = error;
				this.storage.rollback();
				this.env.rollback();
				// Any failure, including order, time and hash errors thrown by executeInternal, is
				// normalised by extractError into the result's error field.
				global::haxe.lang.Runtime.setField(result, "error", 1932118984, this.extractError(e));
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Commit path for a command. On success the adapter-transformed storage changes are
		/// committed together with the environment. On failure both are rolled back, so the
		/// command_id counter is not advanced either.
		/// </summary>
		public virtual   object execute(string name, object @params, string hash)
		{
			if (!global::haxe.root.Reflect.hasField(@params, "time"))
			{
				global::haxe.lang.Runtime.setField(@params, "time", 1291635725, ((object) (this.env.getTime()) ));
			}
			
			object result = new global::haxe.lang.DynamicObject(new int[]{1224700491, 1836776262}, new object[]{name, @params}, new int[]{}, new double[]{});
			try
			{
				if (!this.executeInternal(name, @params, hash, result))
				{
					return result;
				}
				
				global::haxe.root.Array<object> changes = this.commitDataStorage();
				this.env.commit();
				global::haxe.lang.Runtime.setField(result, "changes", 1288483075, changes);
			}
			catch (System.Exception ex)
			{
				global::haxe.lang.Exceptions.exception = ex;
				object error = ex;
				if (error is global::haxe.lang.HaxeException) {
					error = ((global::haxe.lang.HaxeException)ex).obj;
				}
				
				object e = error;
				this.storage.rollback();
				this.env.rollback();
				global::haxe.lang.Runtime.setField(result, "error", 1932118984, this.extractError(e));
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Normalises any thrown value into an Error. The message comes from a string value, a
		/// message field or Std.string. Missing fields default to error_code "unknown", an empty
		/// type, and line and column 0.
		/// </summary>
		public virtual   global::haxe.root.Error extractError(object error)
		{
			string message = string.Empty;
			if (error is string)
			{
				message = global::haxe.lang.Runtime.toString(error);
			}
			else
			{
				if (global::haxe.root.Reflect.hasField(error, "message"))
				{
					message = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(error, "message", 437335495, false));
				}
				else
				{
					message = global::haxe.root.Std.@string(error);
				}
				
			}
			
			string error_code = global::haxe.root.Reflect.hasField(error, "error_code") ? global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(error, "error_code", 1454132292, false)) : "unknown";
			string type = global::haxe.root.Reflect.hasField(error, "type") ? global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(error, "type", 1292432058, false)) : string.Empty;
			int line = global::haxe.root.Reflect.hasField(error, "line") ? global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(error, "line", 1202919412, false)) : 0;
			int column = global::haxe.root.Reflect.hasField(error, "column") ? global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(error, "column", 1183534806, false)) : 0;
			global::haxe.root.Error extracted = new global::haxe.root.Error(message, error_code);
			extracted.line = line;
			extracted.@type = type;
			extracted.column = column;
			return extracted;
		}
		
		
		/// <summary>
		/// Enforces strict command order. The incoming command_id must be exactly last_command_id +
		/// 1. For example, with last_command_id 5, id 5 or less is logged and skipped (false), id 7
		/// throws "wrong_command_id", and id 6 runs and stores 6. A new storage with no stored id
		/// expects id 1.
		/// </summary>
		public virtual   bool executeInternal(string name, object @params, string hash, object result)
		{
			int last_command_id = this.storage.has_property("options.last_command_id") ? global::haxe.lang.Runtime.toInt(this.storage.getProperty("options.last_command_id", true)) : 0;
			if (global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField_f(@params, "command_id", 1135255951, true)) ), ((object) (last_command_id) )) <= 0)
			{
				this.env.log(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Повтор command_id: ", name), " : "), global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.getField_f(@params, "command_id", 1135255951, true)) ))), " (last_command_id: "), global::haxe.lang.Runtime.toString(((object) (last_command_id) ))), ")"));
				return false;
			}
			
			if (global::haxe.lang.Runtime.compare(((object) (global::haxe.lang.Runtime.getField_f(@params, "command_id", 1135255951, true)) ), ((object) (last_command_id + 1) )) > 0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды с большим id, чем ожидается по порядку:\n", "ожидается: "), global::haxe.lang.Runtime.toString(((object) (last_command_id + 1) ))), "\n"), "получено: "), global::haxe.lang.Runtime.toString(((object) (global::haxe.lang.Runtime.getField_f(@params, "command_id", 1135255951, true)) ))), "wrong_command_id"));
			}
			
			// command_id is removed before the time check and the copy, so the command itself
			// never sees it, and the caller's params no longer contain it either.
			global::haxe.root.Reflect.deleteField(@params, "command_id");
			global::mimevel.core._Context.CommandTimeCheckResult timeCheck = this.commandTimeIsValid(global::haxe.lang.Runtime.getField_f(@params, "time", 1291635725, true));
			// Index 0 is Success: the command time becomes the new lower bound for later commands.
			// Index 1 is Failure: the reason becomes the thrown error's text.
			switch (timeCheck.index)
			{
				case 0:
				{
					this.storage.set_property("options.last_command_time", ((object) (global::haxe.lang.Runtime.getField_f(@params, "time", 1291635725, true)) ));
					break;
				}
				
				
				case 1:
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Неверное время выполнения команды '", name), "': "), global::haxe.lang.Runtime.toString(timeCheck.@params[0])), "!"), ((string) (null) )));
				}
				
				
				default:
				{
					break;
				}
				
			}
			
			// The command runs on a copy made by CopyObject.copyObject. A command reports an
			// executor error by setting executor_error_code on that copy, which is read back and
			// passed into the result.
			object params1 = global::haxe.root.CopyObject.copyObject<object>(@params);
			this.runCommand(name, params1);
			if (global::haxe.root.Reflect.hasField(params1, "executor_error_code"))
			{
				global::haxe.lang.Runtime.setField(result, "executor_error_code", 1262999280, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(params1, "executor_error_code", 1262999280, false)));
			}
			
			// The counter is advanced inside the same transaction as the command, so a later throw
			// here (a hash mismatch) is undone by the caller's rollback.
			this.storage.set_property("options.last_command_id", ((object) (last_command_id + 1) ));
			// The long hash describes this transaction's storage changes, and the short hash is
			// Utils.hashString of it as a string. Both go into the result so the client can
			// compare either one.
			string changeHash = this.storage.calculate_change_hash();
			string shortHash = global::haxe.root.Std.@string(((object) (Utils.hashString(changeHash)) ));
			global::haxe.lang.Runtime.setField(result, "hash", 1158164430, shortHash);
			global::haxe.lang.Runtime.setField(result, "long_hash", 1338786993, changeHash);
			// A null client hash skips verification. Otherwise the client value must equal either
			// the long or the short server hash, or the command fails with "hash_diff" and a
			// token-by-token diff.
			if (!global::System.String.Equals(hash, ((string) (null) )) && !global::System.String.Equals(hash, changeHash) && !global::System.String.Equals(hash, shortHash))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Хэши не совпадают:\nname: ", name), "\n"), "client_hash:  "), hash), "\n"), "s_long_hash:  "), changeHash), "\n"), "s_short_hash: "), shortHash), "\n"), this.getHashDiffLog(hash, changeHash)), "hash_diff"));
			}
			
			return true;
		}
		
		
		/// <summary>
		/// Read-only entry point. execution_time is set from the environment clock, and
		/// storage.writeLock is raised for the duration of the query. Errors become a
		/// QueryResult.Error instead of being thrown.
		/// </summary>
		public virtual   object query(string name, object args)
		{
			this.execution_time = this.env.getTime();
			QueryResult response = null;
			this.storage.writeLock = true;
			try
			{
				response = QueryResult.Result(this.queryExecutor.execute(name, ((global::haxe.root.Array) (args) )));
			}
			catch (System.Exception ex)
			{
				global::haxe.lang.Exceptions.exception = ex;
				object error = ex;
				if (error is global::haxe.lang.HaxeException) {
					error = ((global::haxe.lang.HaxeException)ex).obj;
				}
				
				object e = error;
				response = QueryResult.Error(this.extractError(e));
			}
			
			// Lowered on both paths, since the catch handles every System.Exception before
			// reaching here.
			this.storage.writeLock = false;
			return response;
		}
		
		
		/// <summary>
		/// execution_time is taken from the command's own time, not the clock, so modules read the
		/// client-supplied timestamp. The adapter may replace params before dispatch.
		/// </summary>
		public virtual   void runCommand(string name, object @params)
		{
			this.execution_time = global::haxe.lang.Runtime.getField_f(@params, "time", 1291635725, true);
			if (this.apiAdapter != null)
			{
				@params = this.apiAdapter.transformCommandParams(name, @params);
			}
			
			this.actionPointOfEntry.execute(name, @params);
		}
		
		
		/// <summary>
		/// Runs the server response handler with no commit or rollback; state control is left to
		/// the caller.
		/// </summary>
		public   void handleResponse(object args)
		{
			new global::mimevel.commands.ServerResponseHandlerCommand().execute(args);
		}
		
		
		/// <summary>
		/// Transactional form of handleResponse. Changes are committed through commitDataStorage
		/// and the environment. On failure both roll back and the raw thrown value, not an
		/// extractError result, is stored as the error.
		/// </summary>
		public virtual   object handle_server_response(object response)
		{
			object result = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			try
			{
				new global::mimevel.commands.ServerResponseHandlerCommand().execute(response);
				global::haxe.root.Array<object> changes = this.commitDataStorage();
				this.env.commit();
				global::haxe.lang.Runtime.setField(result, "changes", 1288483075, changes);
			}
			catch (System.Exception ex)
			{
				global::haxe.lang.Exceptions.exception = ex;
				object error = ex;
				if (error is global::haxe.lang.HaxeException) {
					error = ((global::haxe.lang.HaxeException)ex).obj;
				}
				
				object e = error;
				this.storage.rollback();
				this.env.rollback();
				global::haxe.lang.Runtime.setField(result, "error", 1932118984, e);
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Commits the storage and, when an adapter is set, returns its transform of the change
		/// list instead of the raw list.
		/// </summary>
		public virtual   global::haxe.root.Array<object> commitDataStorage()
		{
			global::haxe.root.Array<object> changes = this.storage.commit();
			if (this.apiAdapter != null)
			{
				changes = this.apiAdapter.transformChanges(changes);
			}
			
			return changes;
		}
		
		
		/// <summary>
		/// Validates a command time against the stored init time, the last command time and the
		/// environment clock. A time equal to last_command_time passes, so several commands may
		/// share a time.
		/// </summary>
		public virtual   global::mimevel.core._Context.CommandTimeCheckResult commandTimeIsValid(double time)
		{
			// Zero counts as "time not set" and throws at once, instead of returning a Failure.
			if (time == 0.0)
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Не задан параметр время! ('", global::haxe.lang.Runtime.toString(((object) (time) ))), "')"), ((string) (null) )));
			}
			
			// Missing options default to 0.0, so a fresh storage only limits times to the clock
			// check.
			double init_time = this.storage.has_property("options.init_time") ? global::haxe.lang.Runtime.toDouble(this.storage.getProperty("options.init_time", true)) : 0.0;
			double last_command_time = this.storage.has_property("options.last_command_time") ? global::haxe.lang.Runtime.toDouble(this.storage.getProperty("options.last_command_time", true)) : 0.0;
			double cur_time = this.env.getTime();
			if (time < init_time)
			{
				return global::mimevel.core._Context.CommandTimeCheckResult.Failure(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("команда выполнена до создания пользователя! ( ", global::haxe.lang.Runtime.toString(((object) (time) ))), " < "), global::haxe.lang.Runtime.toString(((object) (init_time) ))), " )"));
			}
			
			if (time < last_command_time)
			{
				return global::mimevel.core._Context.CommandTimeCheckResult.Failure(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("команда выполнена раньше последней команды! ( ", global::haxe.lang.Runtime.toString(((object) (time) ))), " < "), global::haxe.lang.Runtime.toString(((object) (last_command_time) ))), " )"));
			}
			
			// Only times too far ahead are rejected, with no limit on how far behind. For example,
			// with cur_time 1000000, a time of 1060000 passes (difference 60000), while 1060001
			// fails.
			if (time - cur_time > 60000.0)
			{
				return global::mimevel.core._Context.CommandTimeCheckResult.Failure(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("команда выполнена в будущем относительно сервера! ( ", global::haxe.lang.Runtime.toString(((object) (time) ))), " > "), global::haxe.lang.Runtime.toString(((object) (cur_time) ))), " )"));
			}
			
			return global::mimevel.core._Context.CommandTimeCheckResult.Success;
		}
		
		
		/// <summary>
		/// Builds a readable diff of two bracketed hash strings. Matching leading tokens are listed
		/// with their index. At the first mismatch the two tokens are shown, followed by each
		/// side's remaining tokens. For example, client "[a][b]" and server "[a][c]" gives "[0]
		/// [a]" and then an error block for [b] against [c].
		/// </summary>
		public virtual   string getHashDiffLog(string clientHash, string serverHash)
		{
			global::haxe.root.Array<object> clientTokens = this.getTokenArray(clientHash);
			global::haxe.root.Array<object> serverTokens = this.getTokenArray(serverHash);
			string result = string.Empty;
			int curToken = 0;
			if (clientTokens.length > 0 && serverTokens.length > 0)
			{
				result = "client & server : \n";
			}
			
			while (clientTokens.length > 0 && serverTokens.length > 0)
			{
				string newClientToken = global::haxe.lang.Runtime.toString(clientTokens.shift().toDynamic());
				string newServerToken = global::haxe.lang.Runtime.toString(serverTokens.shift().toDynamic());
				if (global::System.String.Equals(newClientToken, newServerToken))
				{
					result = global::haxe.lang.Runtime.concat(result, global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("[", global::haxe.lang.Runtime.toString(((object) (curToken) ))), "] "), newClientToken), "\n"));
				}
				else
				{
					// After a mismatch both arrays are emptied, which ends the loop, so only the
					// first difference is marked and everything after it is dumped unpaired.
					result = global::haxe.lang.Runtime.concat(result, "\nerror\n");
					result = global::haxe.lang.Runtime.concat(result, global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("client : ", newClientToken), "\n"), "server : "), newServerToken), "\n------"));
					result = global::haxe.lang.Runtime.concat(result, global::haxe.lang.Runtime.concat("\nclient : \n", clientTokens.join("\n")));
					clientTokens = new global::haxe.root.Array<object>(new object[]{});
					result = global::haxe.lang.Runtime.concat(result, global::haxe.lang.Runtime.concat("\nserver : \n", serverTokens.join("\n")));
					serverTokens = new global::haxe.root.Array<object>(new object[]{});
				}
				
				curToken++;
			}
			
			// When one side has more tokens but all paired tokens matched, the extra tail of that
			// side is appended.
			if (clientTokens.length > 0)
			{
				result = global::haxe.lang.Runtime.concat(result, global::haxe.lang.Runtime.concat("\nclient : \n", clientTokens.join("\n")));
			}
			else
			{
				if (serverTokens.length > 0)
				{
					result = global::haxe.lang.Runtime.concat(result, global::haxe.lang.Runtime.concat("\nserver : \n", serverTokens.join("\n")));
				}
				
			}
			
			return result;
		}
		
		
		/// <summary>
		/// Splits "[a][b][c]" on "][" into "[a", "b", "c]" and then restores the lost brackets:
		/// every token after the first gets "[" in front, and every token before the last gets "]"
		/// at the end, giving "[a]", "[b]", "[c]". An empty string gives an empty array, and a
		/// single token is left unchanged.
		/// </summary>
		public virtual   global::haxe.root.Array<object> getTokenArray(string @string)
		{
			if (@string.Length == 0)
			{
				return new global::haxe.root.Array<object>(new object[]{});
			}
			
			global::haxe.root.Array<object> rawTokens = global::haxe.lang.StringExt.split(@string, "][");
			int i = 0;
			int tokenCount = rawTokens.length;
			while (i < tokenCount)
			{
				int i1 = i++;
				if (i1 != 0)
				{
					rawTokens[i1] = global::haxe.lang.Runtime.concat("[", global::haxe.lang.Runtime.toString(rawTokens[i1]));
				}
				
				if (i1 != rawTokens.length - 1)
				{
					rawTokens.__set(i1, global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.toString(rawTokens.__get(i1)), "]"));
				}
				
			}
			
			return rawTokens;
		}
		
		
		public   string getClientType()
		{
			return global::haxe.lang.Runtime.toString(this.env.getInfo("client_type"));
		}
		
		
		/// <summary>
		/// Fast path for setting the double field execution_time by its name hash; any other hash
		/// goes to the base class.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			if (hash == 929150292)
			{
				this.execution_time = value;
				return value;
			}
			
			return base.__hx_setField_f(field, hash, value, handleProperties);
		}
		
		
		/// <summary>
		/// Sets a field by its name hash for dynamic access. This is the only way this class
		/// assigns most module fields; unknown hashes fall back to the base object.
		/// </summary>
		public override   object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				case 5047277:
				{
					this.env = ((global::SharedLogic.IEnvironment) (value) );
					return value;
				}
				
				
				case 932127235:
				{
					this.random = ((global::mimevel.modules.Random) (value) );
					return value;
				}
				
				
				case 1248325397:
				{
					this.apiAdapter = ((global::mimevel.core.APIAdapter) (value) );
					return value;
				}
				
				
				case 478575739:
				{
					this.queryExecutor = ((global::mimevel.core.QueryExecutor) (value) );
					return value;
				}
				
				
				case 1025999054:
				{
					this.migration = ((global::mimevel.modules.MigrationModule) (value) );
					return value;
				}
				
				
				case 929150292:
				{
					this.execution_time = global::haxe.lang.Runtime.toDouble(value);
					return value;
				}
				
				
				case 1437274689:
				{
					this.actionPointOfEntry = ((global::mimevel.commands.ActionPointOfEntryCommand) (value) );
					return value;
				}
				
				
				case 300357466:
				{
					this.tokens = ((global::mimevel.modules.DragonTokens) (value) );
					return value;
				}
				
				
				case 220092410:
				{
					this.inviteGifts = ((global::mimevel.modules.InviteGifts) (value) );
					return value;
				}
				
				
				case 134799288:
				{
					this.tracker = ((global::mimevel.modules.Tracker) (value) );
					return value;
				}
				
				
				case 76854631:
				{
					this.forge = ((global::mimevel.modules.ForgeModule) (value) );
					return value;
				}
				
				
				case 376065817:
				{
					this.events = ((global::mimevel.modules.Events) (value) );
					return value;
				}
				
				
				case 1067614577:
				{
					this.visualEffect = ((global::mimevel.modules.VisualEffect) (value) );
					return value;
				}
				
				
				case 980448700:
				{
					this.market = ((global::mimevel.modules.Market) (value) );
					return value;
				}
				
				
				case 608261036:
				{
					this.actionEffects = ((global::mimevel.modules.ActionEffects) (value) );
					return value;
				}
				
				
				case 335213187:
				{
					this.gifts = ((global::mimevel.modules.Gifts) (value) );
					return value;
				}
				
				
				case 5442204:
				{
					this.map = ((global::mimevel.modules.Map) (value) );
					return value;
				}
				
				
				case 934865761:
				{
					this.player = ((global::mimevel.modules.Player) (value) );
					return value;
				}
				
				
				case 1575652322:
				{
					this.quest = ((global::mimevel.modules.Quest) (value) );
					return value;
				}
				
				
				case 1114002190:
				{
					this.defs = ((global::haxe.root.DefGenerator) (value) );
					return value;
				}
				
				
				case 1151917883:
				{
					this.storage = ((global::mimevel.core.DataStorage) (value) );
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Reads a field by its name hash. The hash for "db" calls get_db, and method hashes return
		/// a Closure bound to this instance, so methods can be passed around as values.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1151917883:
				{
					return this.storage;
				}
				
				
				case 5047277:
				{
					return this.env;
				}
				
				
				case 1114002190:
				{
					return this.defs;
				}
				
				
				case 932127235:
				{
					return this.random;
				}
				
				
				case 1575652322:
				{
					return this.quest;
				}
				
				
				case 934865761:
				{
					return this.player;
				}
				
				
				case 5442204:
				{
					return this.map;
				}
				
				
				case 335213187:
				{
					return this.gifts;
				}
				
				
				case 608261036:
				{
					return this.actionEffects;
				}
				
				
				case 980448700:
				{
					return this.market;
				}
				
				
				case 1067614577:
				{
					return this.visualEffect;
				}
				
				
				case 376065817:
				{
					return this.events;
				}
				
				
				case 76854631:
				{
					return this.forge;
				}
				
				
				case 134799288:
				{
					return this.tracker;
				}
				
				
				case 220092410:
				{
					return this.inviteGifts;
				}
				
				
				case 300357466:
				{
					return this.tokens;
				}
				
				
				case 1437274689:
				{
					return this.actionPointOfEntry;
				}
				
				
				case 929150292:
				{
					return this.execution_time;
				}
				
				
				case 1025999054:
				{
					return this.migration;
				}
				
				
				case 22398:
				{
					return this.get_db();
				}
				
				
				case 590343879:
				{
					return new global::haxe.lang.Closure(this, "get_db", 590343879);
				}
				
				
				case 478575739:
				{
					return this.queryExecutor;
				}
				
				
				case 1248325397:
				{
					return this.apiAdapter;
				}
				
				
				case 1394909922:
				{
					return new global::haxe.lang.Closure(this, "isGuildCommand", 1394909922);
				}
				
				
				case 136044067:
				{
					return new global::haxe.lang.Closure(this, "isWorkerCommand", 136044067);
				}
				
				
				case 783446099:
				{
					return new global::haxe.lang.Closure(this, "isDelayedCommand", 783446099);
				}
				
				
				case 584238718:
				{
					return new global::haxe.lang.Closure(this, "isServerCommand", 584238718);
				}
				
				
				case 1583513956:
				{
					return new global::haxe.lang.Closure(this, "isImmediateCommand", 1583513956);
				}
				
				
				case 664923498:
				{
					return new global::haxe.lang.Closure(this, "isSkippableCommand", 664923498);
				}
				
				
				case 677484628:
				{
					return new global::haxe.lang.Closure(this, "isSkippableService", 677484628);
				}
				
				
				case 1559228594:
				{
					return new global::haxe.lang.Closure(this, "getUseServiceCommandName", 1559228594);
				}
				
				
				case 740866092:
				{
					return new global::haxe.lang.Closure(this, "createServerCommand", 740866092);
				}
				
				
				case 1183424344:
				{
					return new global::haxe.lang.Closure(this, "envTrace", 1183424344);
				}
				
				
				case 1853886031:
				{
					return new global::haxe.lang.Closure(this, "initDynamic", 1853886031);
				}
				
				
				case 1169898256:
				{
					return new global::haxe.lang.Closure(this, "init", 1169898256);
				}
				
				
				case 1193116222:
				{
					return new global::haxe.lang.Closure(this, "initDefs", 1193116222);
				}
				
				
				case 1639087501:
				{
					return new global::haxe.lang.Closure(this, "setStorageDump", 1639087501);
				}
				
				
				case 914826540:
				{
					return new global::haxe.lang.Closure(this, "resetStorage", 914826540);
				}
				
				
				case 1100125465:
				{
					return new global::haxe.lang.Closure(this, "getStorageDump", 1100125465);
				}
				
				
				case 2139954294:
				{
					return new global::haxe.lang.Closure(this, "updateGroup", 2139954294);
				}
				
				
				case 443435477:
				{
					return new global::haxe.lang.Closure(this, "getMaxStateVersion", 443435477);
				}
				
				
				case 609094694:
				{
					return new global::haxe.lang.Closure(this, "migrateState", 609094694);
				}
				
				
				case 665542282:
				{
					return new global::haxe.lang.Closure(this, "getDefinitions", 665542282);
				}
				
				
				case 863319610:
				{
					return new global::haxe.lang.Closure(this, "tryExecute", 863319610);
				}
				
				
				case 1275922997:
				{
					return new global::haxe.lang.Closure(this, "execute", 1275922997);
				}
				
				
				case 313449159:
				{
					return new global::haxe.lang.Closure(this, "extractError", 313449159);
				}
				
				
				case 1028254354:
				{
					return new global::haxe.lang.Closure(this, "executeInternal", 1028254354);
				}
				
				
				case 1575652104:
				{
					return new global::haxe.lang.Closure(this, "query", 1575652104);
				}
				
				
				case 1810497856:
				{
					return new global::haxe.lang.Closure(this, "runCommand", 1810497856);
				}
				
				
				case 1877202505:
				{
					return new global::haxe.lang.Closure(this, "handleResponse", 1877202505);
				}
				
				
				case 1564475622:
				{
					return new global::haxe.lang.Closure(this, "handle_server_response", 1564475622);
				}
				
				
				case 647198586:
				{
					return new global::haxe.lang.Closure(this, "commitDataStorage", 647198586);
				}
				
				
				case 854697114:
				{
					return new global::haxe.lang.Closure(this, "commandTimeIsValid", 854697114);
				}
				
				
				case 1121141339:
				{
					return new global::haxe.lang.Closure(this, "getHashDiffLog", 1121141339);
				}
				
				
				case 2028556310:
				{
					return new global::haxe.lang.Closure(this, "getTokenArray", 2028556310);
				}
				
				
				case 308201179:
				{
					return new global::haxe.lang.Closure(this, "getClientType", 308201179);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		}
		
		
		/// <summary>
		/// Returns execution_time as a double without boxing, matching __hx_setField_f.
		/// </summary>
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			if (hash == 929150292)
			{
				return this.execution_time;
			}
			
			return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
		}
		
		
		/// <summary>
		/// Invokes a method by its name hash. Arguments come from dynargs in declared order and are
		/// converted to strings or doubles where the signature needs it.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 590343879:
				{
					return this.get_db();
				}
				
				
				case 1394909922:
				{
					return this.isGuildCommand(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 136044067:
				{
					return this.isWorkerCommand(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 783446099:
				{
					return this.isDelayedCommand(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 584238718:
				{
					return this.isServerCommand(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1583513956:
				{
					return this.isImmediateCommand(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 664923498:
				{
					return this.isSkippableCommand(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 677484628:
				{
					return this.isSkippableService(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 1559228594:
				{
					return this.getUseServiceCommandName(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 740866092:
				{
					this.createServerCommand(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), dynargs[2]);
					break;
				}
				
				
				case 1183424344:
				{
					this.envTrace(dynargs[0], dynargs[1]);
					break;
				}
				
				
				case 1853886031:
				{
					this.initDynamic(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]));
					break;
				}
				
				
				case 1169898256:
				{
					this.init(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
					break;
				}
				
				
				case 1193116222:
				{
					this.initDefs(dynargs[0], global::haxe.lang.Runtime.toString(dynargs[1]));
					break;
				}
				
				
				case 1639087501:
				{
					this.setStorageDump(dynargs[0]);
					break;
				}
				
				
				case 914826540:
				{
					this.resetStorage();
					break;
				}
				
				
				case 1100125465:
				{
					return this.getStorageDump();
				}
				
				
				case 2139954294:
				{
					this.updateGroup(global::haxe.lang.Runtime.toString(dynargs[0]));
					break;
				}
				
				
				case 443435477:
				{
					return this.getMaxStateVersion();
				}
				
				
				case 609094694:
				{
					return this.migrateState();
				}
				
				
				case 665542282:
				{
					return this.getDefinitions();
				}
				
				
				case 863319610:
				{
					return this.tryExecute(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], global::haxe.lang.Runtime.toString(dynargs[2]));
				}
				
				
				case 1275922997:
				{
					return this.execute(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], global::haxe.lang.Runtime.toString(dynargs[2]));
				}
				
				
				case 313449159:
				{
					return this.extractError(dynargs[0]);
				}
				
				
				case 1028254354:
				{
					return this.executeInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], global::haxe.lang.Runtime.toString(dynargs[2]), dynargs[3]);
				}
				
				
				case 1575652104:
				{
					return this.query(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
				}
				
				
				case 1810497856:
				{
					this.runCommand(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
					break;
				}
				
				
				case 1877202505:
				{
					this.handleResponse(dynargs[0]);
					break;
				}
				
				
				case 1564475622:
				{
					return this.handle_server_response(dynargs[0]);
				}
				
				
				case 647198586:
				{
					return this.commitDataStorage();
				}
				
				
				case 854697114:
				{
					return this.commandTimeIsValid(global::haxe.lang.Runtime.toDouble(dynargs[0]));
				}
				
				
				case 1121141339:
				{
					return this.getHashDiffLog(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
				}
				
				
				case 2028556310:
				{
					return this.getTokenArray(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 308201179:
				{
					return this.getClientType();
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			// Methods that return nothing break out of the switch and reach this line, so a
			// dynamic call to them yields null.
			return default(object);
		}
		
		
		/// <summary>
		/// Lists the instance field names used for reflection, including the "db" property, before
		/// adding the base class fields.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("apiAdapter");
			baseArr.push("queryExecutor");
			baseArr.push("db");
			baseArr.push("migration");
			baseArr.push("execution_time");
			baseArr.push("actionPointOfEntry");
			baseArr.push("tokens");
			baseArr.push("inviteGifts");
			baseArr.push("tracker");
			baseArr.push("forge");
			baseArr.push("events");
			baseArr.push("visualEffect");
			baseArr.push("market");
			baseArr.push("actionEffects");
			baseArr.push("gifts");
			baseArr.push("map");
			baseArr.push("player");
			baseArr.push("quest");
			baseArr.push("random");
			baseArr.push("defs");
			baseArr.push("env");
			baseArr.push("storage");
			base.__hx_getFields(baseArr);
		}
		
		
		/// <summary>
		/// Maps a build id to an APIAdapter. The constructor reads it; this class only creates the
		/// empty map and never adds entries.
		/// </summary>
		public static global::haxe.ds.StringMap<object> apiAdapters;
		
		/// <summary>
		/// Transactional store. Each entry point ends with commit or rollback on it, paired with
		/// the same call on env.
		/// </summary>
		public global::mimevel.core.DataStorage storage;
		
		public global::SharedLogic.IEnvironment env;
		
		public global::haxe.root.DefGenerator defs;
		
		public global::mimevel.modules.Random random;
		
		public global::mimevel.modules.Quest quest;
		
		public global::mimevel.modules.Player player;
		
		public global::mimevel.modules.Map map;
		
		public global::mimevel.modules.Gifts gifts;
		
		public global::mimevel.modules.ActionEffects actionEffects;
		
		public global::mimevel.modules.Market market;

		public global::mimevel.modules.VisualEffect visualEffect;
		
		public global::mimevel.modules.Events events;

		public global::mimevel.modules.ForgeModule forge;

		public global::mimevel.modules.Tracker tracker;
		
		public global::mimevel.modules.InviteGifts inviteGifts;

		public global::mimevel.modules.DragonTokens tokens;

		public global::mimevel.commands.ActionPointOfEntryCommand actionPointOfEntry;
		
		/// <summary>
		/// Time seen by modules during the current operation: the command's time in runCommand, or
		/// the clock in query.
		/// </summary>
		public double execution_time;
		
		public global::mimevel.modules.MigrationModule migration;

		public global::mimevel.core.QueryExecutor queryExecutor;

		/// <summary>
		/// Optional build-specific adapter. When it is null, definitions, command params and change
		/// lists pass through unchanged.
		/// </summary>
		public global::mimevel.core.APIAdapter apiAdapter;
		/// <summary>
		/// Creates the empty adapter registry before any instance exists.
		/// </summary>
		static Context()
		{
			global::mimevel.core.Context.apiAdapters = new global::haxe.ds.StringMap<object>();
		}
	}


}
