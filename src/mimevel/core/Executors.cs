/*
 * Keeps one shared registry that maps command names to executor records, each holding either a
 * class to instantiate or a function to call. bind and bind_function register a name once; run
 * looks the name up, checks the guild rule and then invokes the executor with the given arguments.
 * The Is* queries read individual flags from a record and throw for unknown names. All state lives
 * in the static instance created when the type is first used.
 */
using System;
using global::haxe.root;

namespace mimevel.core
{
	public class Executors : global::haxe.lang.HxObject
	{
		
		public Executors(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Executors()
		{
			global::mimevel.core.Executors.__hx_ctor_mimevel_core_Executors(this);
		}
		
		
		public static void __hx_ctor_mimevel_core_Executors(global::mimevel.core.Executors __hx_this)
		{
			__hx_this.classBindings = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
		}
		
		
		/// <summary>
		/// Creates the singleton before any static member runs, so the static methods never see a
		/// null instance.
		/// </summary>
		static Executors()
		{
			global::mimevel.core.Executors.instance = new global::mimevel.core.Executors();
		}
		
		
		/// <summary>
		/// Registers a class for a name; a second registration of the same name throws instead of
		/// replacing the first.
		/// </summary>
		public static   global::mimevel.core.ExecutorRecord bind(global::System.Type executorClass, string name)
		{
			if (global::haxe.root.Reflect.hasField(global::mimevel.core.Executors.instance.classBindings, name))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Данный тип уже зарегистрирован!", "critical"));
			}
			
			// The record is stored and returned as the same object, so flags the caller sets on it
			// afterwards apply to later lookups.
			global::mimevel.core.ExecutorRecord record = new global::mimevel.core.ExecutorRecord(name, executorClass, default(object));
			global::haxe.root.Reflect.setField(global::mimevel.core.Executors.instance.classBindings, name, record);
			return record;
		}
		
		
		/// <summary>
		/// Registers a callable under a name with no class, so run takes its function branch;
		/// duplicates throw as in bind.
		/// </summary>
		public static   global::mimevel.core.ExecutorRecord bind_function(string name, object executorFunction)
		{
			if (global::haxe.root.Reflect.hasField(global::mimevel.core.Executors.instance.classBindings, name))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Данный тип уже зарегистрирован!", "critical"));
			}
			
			global::mimevel.core.ExecutorRecord record = new global::mimevel.core.ExecutorRecord(name, default(global::System.Type), executorFunction);
			global::haxe.root.Reflect.setField(global::mimevel.core.Executors.instance.classBindings, name, record);
			return record;
		}
		
		
		/// <summary>
		/// Replaces the map with a new empty one, so every name must be bound again before run or
		/// the Is* queries accept it.
		/// </summary>
		public static   void clear()
		{
			global::mimevel.core.Executors.instance.classBindings = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
		}
		
		
		public static   bool isRegistered(string name)
		{
			return global::haxe.root.Reflect.hasField(global::mimevel.core.Executors.instance.classBindings, name);
		}
		
		
		/// <summary>
		/// Throws for unknown names, enforces the guild rule, then runs the class or function; the
		/// log line is written only after the executor returns without throwing.
		/// </summary>
		public static   void run(string name, object args)
		{
			if (( ! global::mimevel.core.Executors.isRegistered(name) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "guild_command_execution_not_in_guild"));
			}
			
			global::mimevel.core.ExecutorRecord classBinding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, name)) );
			// Guild-only commands need the current player to be in a guild; the one named command
			// is let through even outside a guild.
			if (( ( classBinding.onlyInGuild && ( ! string.Equals("Guild_UseGuildServiceResultCommand", name) ) ) && ( ! global::haxe.root.globals.context.player.guild.isInGuild() ) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Попытка выполнения команды ", name), " не в гильдии"), "guild_command_execution_not_in_guild"));
			}
			
			// A class takes precedence: when a record has both a class and a function, only the
			// class is used.
			if ( ! (global::haxe.lang.Runtime.typeEq(classBinding.executorClass, null)) )
			{
				// getExecutor builds a new instance for every call, so executor objects keep no
				// state between runs.
				global::mimevel.core.Executors.instance.getExecutor(name).execute(args);
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute class ", name));
			}
			else if (( classBinding.executorFunction != null ))
			{
				// The whole args value is passed as the single argument of the function.
				global::haxe.root.Reflect.callMethod(null, classBinding.executorFunction, new global::haxe.root.Array<object>(new object[]{args}));
				global::haxe.root.globals.context.env.log(global::haxe.lang.Runtime.concat("execute func ", name));
			}
			else
			{
				// Reached only for a record with neither a class nor a function.
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " некорректная запись!"), "executor_not_found"));
			}
			
		}
		
		
		/// <summary>
		/// This query and those below share one rule: an unregistered name throws rather than
		/// returning false, so callers must check isRegistered first if the name may be unknown.
		/// </summary>
		public static   bool IsDelayedCommand(string name)
		{
			if (( ! global::mimevel.core.Executors.isRegistered(name) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "executor_not_found"));
			}
			
			global::mimevel.core.ExecutorRecord classBinding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, name)) );
			return classBinding.waitsForServerExecution;
		}
		
		
		public static   bool IsGuildCommand(string name)
		{
			if (( ! global::mimevel.core.Executors.isRegistered(name) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "executor_not_found"));
			}
			
			global::mimevel.core.ExecutorRecord classBinding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, name)) );
			return classBinding.onlyInGuild;
		}
		
		
		public static   bool IsServerCommand(string name)
		{
			if (( ! global::mimevel.core.Executors.isRegistered(name) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "executor_not_found"));
			}
			
			global::mimevel.core.ExecutorRecord classBinding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, name)) );
			return classBinding.executesOnServerInOwnContext;
		}
		
		
		public static   bool IsImmediateCommand(string name)
		{
			if (( ! global::mimevel.core.Executors.isRegistered(name) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "executor_not_found"));
			}
			
			global::mimevel.core.ExecutorRecord classBinding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, name)) );
			return classBinding.executesImmediatellyNotBatchable;
		}
		
		
		public static   bool IsDevelopmentCommand(string name)
		{
			if (( ! global::mimevel.core.Executors.isRegistered(name) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "executor_not_found"));
			}
			
			global::mimevel.core.ExecutorRecord classBinding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, name)) );
			return classBinding.isDevelopmentCommand;
		}
		
		
		public static   bool IsSkippable(string name)
		{
			if (( ! global::mimevel.core.Executors.isRegistered(name) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "executor_not_found"));
			}
			
			global::mimevel.core.ExecutorRecord classBinding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, name)) );
			return classBinding.canBeSkippedIfFailed;
		}
		
		
		public static   bool IsWorkerCommand(string name)
		{
			if (( ! global::mimevel.core.Executors.isRegistered(name) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "executor_not_found"));
			}
			
			global::mimevel.core.ExecutorRecord classBinding = ((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(global::mimevel.core.Executors.instance.classBindings, name)) );
			return classBinding.onlyForWorker;
		}
		
		public static global::mimevel.core.Executors instance;
		
		/// <summary>
		/// Dynamic object with one field per registered name, each holding an ExecutorRecord.
		/// </summary>
		public object classBindings;
		
		/// <summary>
		/// Creates the executor with no constructor arguments and casts it to the command
		/// interface.
		/// </summary>
		public virtual   global::mimevel.core.ICommand<object> getExecutor(string name)
		{
			if (global::haxe.root.Reflect.hasField(this.classBindings, name))
			{
				return ((global::mimevel.core.ICommand<object>) (global::mimevel.core.ICommand__Statics_.__hx_cast<object>(((global::mimevel.core.ICommand) (global::haxe.root.Type.createInstance<object>(((global::mimevel.core.ExecutorRecord) (global::haxe.root.Reflect.field(this.classBindings, name)) ).executorClass, new global::haxe.root.Array<object>())) ))) );
			}
			else
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Для данного типа ", name), " не установлен исполнитель!"), "executor_not_found"));
			}
			
		}
		
		
		public override   double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1354595814:
					{
						this.classBindings = @value;
						return @value;
					}
					
					
					default:
					{
						return base.__hx_setField_f(field, hash, @value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override   object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1354595814:
					{
						this.classBindings = @value;
						return @value;
					}
					
					
					default:
					{
						return base.__hx_setField(field, hash, @value, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1699721225:
					{
						return new global::haxe.lang.Closure(this, "getExecutor", 1699721225);
					}
					
					
					case 1354595814:
					{
						return this.classBindings;
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				
			}
		}
		
		
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			unchecked
			{
				switch (hash)
				{
					case 1354595814:
					{
						return global::haxe.lang.Runtime.toDouble(this.classBindings);
					}
					
					
					default:
					{
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				
			}
		}
		
		
		/// <summary>
		/// Only getExecutor is dispatched here; the static methods are not reachable through this
		/// instance switch.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked
			{
				switch (hash)
				{
					case 1699721225:
					{
						return this.getExecutor(global::haxe.lang.Runtime.toString(dynargs[0]));
					}
					
					
					default:
					{
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				
			}
		}
		
		
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("classBindings");
			base.__hx_getFields(baseArr);
		}
		
	}
}
