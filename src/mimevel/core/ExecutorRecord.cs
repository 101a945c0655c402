/*
 * Holds the registration data for one command executor: its name, the class or function that
 * carries it out, and a set of boolean flags that say how it may run. Every flag starts false. The
 * chainable modifiers each switch on one or more flags and return the same instance, so a call
 * like record.InGuild().Dev() adds flags and never clears one. The overrides at the end connect
 * these fields and modifiers to the haxe.lang dynamic object protocol, so code that works by
 * reflection can read, write, list and invoke them by name and hash key.
 */
namespace mimevel.core
{
	public class ExecutorRecord : haxe.lang.HxObject
	{
		/// <summary>
		/// Creates an instance without running the initializing body, so name, executorClass and
		/// executorFunction stay null and every flag stays false until something sets them.
		/// </summary>
		public ExecutorRecord(haxe.lang.EmptyObject empty)
		{
			unchecked
			{
			}
			#line default
		}
		
		
		/// <summary>
		/// Hands all initialization to the static helper below, which receives the target instance
		/// as __hx_this.
		/// </summary>
		public ExecutorRecord(string name, System.Type executorClass, object executorFunction)
		{
			unchecked
			{
				mimevel.core.ExecutorRecord.__hx_ctor_mimevel_core_ExecutorRecord(this, name, executorClass, executorFunction);
			}
			#line default
		}
		
		
		/// <summary>
		/// Stores the three arguments exactly as given, with no null checks; all the flags keep
		/// their default of false.
		/// </summary>
		public static   void __hx_ctor_mimevel_core_ExecutorRecord(mimevel.core.ExecutorRecord __hx_this, string name, System.Type executorClass, object executorFunction)
		{
			unchecked
			{
				__hx_this.name = name;
				__hx_this.executorClass = executorClass;
				__hx_this.executorFunction = executorFunction;
			}
			#line default
		}
		
		
		/// <summary>
		/// Turns on onlyInGuild plus the same two flags that Delayed sets, so InGuild() behaves
		/// like Delayed() with the guild restriction added. Returns this so that more modifiers can
		/// follow.
		/// </summary>
		public virtual   mimevel.core.ExecutorRecord InGuild()
		{
			unchecked
			{
				#line 13 "src/mimevel/core/ExecutorRecord.hx"
				this.onlyInGuild = true;
				#line 14 "src/mimevel/core/ExecutorRecord.hx"
				this.executesImmediatellyNotBatchable = true;
				#line 15 "src/mimevel/core/ExecutorRecord.hx"
				this.waitsForServerExecution = true;
				#line 17 "src/mimevel/core/ExecutorRecord.hx"
				return this;
			}
			#line default
		}
		
		
		/// <summary>
		/// Turns on both executesImmediatellyNotBatchable and waitsForServerExecution. InGuild and
		/// Skippable set these two flags as well, and modifiers only ever set flags to true, so
		/// chaining Delayed with either of them changes nothing further.
		/// </summary>
		public virtual   mimevel.core.ExecutorRecord Delayed()
		{
			unchecked
			{
				#line 20 "src/mimevel/core/ExecutorRecord.hx"
				this.executesImmediatellyNotBatchable = true;
				#line 21 "src/mimevel/core/ExecutorRecord.hx"
				this.waitsForServerExecution = true;
				#line 22 "src/mimevel/core/ExecutorRecord.hx"
				return this;
			}
			#line default
		}
		
		
		/// <summary>
		/// Touches only onlyForWorker and leaves the scheduling flags as they were.
		/// </summary>
		public virtual   mimevel.core.ExecutorRecord Worker()
		{
			unchecked
			{
				#line 25 "src/mimevel/core/ExecutorRecord.hx"
				this.onlyForWorker = true;
				#line 26 "src/mimevel/core/ExecutorRecord.hx"
				return this;
			}
			#line default
		}
		
		
		/// <summary>
		/// Applies the two flags from Delayed and adds canBeSkippedIfFailed.
		/// </summary>
		public virtual   mimevel.core.ExecutorRecord Skippable()
		{
			unchecked
			{
				#line 29 "src/mimevel/core/ExecutorRecord.hx"
				this.executesImmediatellyNotBatchable = true;
				#line 30 "src/mimevel/core/ExecutorRecord.hx"
				this.waitsForServerExecution = true;
				#line 31 "src/mimevel/core/ExecutorRecord.hx"
				this.canBeSkippedIfFailed = true;
				#line 32 "src/mimevel/core/ExecutorRecord.hx"
				return this;
			}
			#line default
		}
		
		
		/// <summary>
		/// Sets only executesOnServerInOwnContext, so it can be combined with any other modifier
		/// without affecting its flags.
		/// </summary>
		public virtual   mimevel.core.ExecutorRecord ServerCommand()
		{
			unchecked
			{
				#line 35 "src/mimevel/core/ExecutorRecord.hx"
				this.executesOnServerInOwnContext = true;
				#line 36 "src/mimevel/core/ExecutorRecord.hx"
				return this;
			}
			#line default
		}
		
		
		public virtual   mimevel.core.ExecutorRecord Dev()
		{
			unchecked
			{
				#line 39 "src/mimevel/core/ExecutorRecord.hx"
				this.isDevelopmentCommand = true;
				#line 40 "src/mimevel/core/ExecutorRecord.hx"
				return this;
			}
			#line default
		}
		
		
		/// <summary>
		/// Sets only executesImmediatellyNotBatchable; unlike Delayed, it leaves
		/// waitsForServerExecution false.
		/// </summary>
		public virtual   mimevel.core.ExecutorRecord Immediate()
		{
			unchecked
			{
				#line 43 "src/mimevel/core/ExecutorRecord.hx"
				this.executesImmediatellyNotBatchable = true;
				#line 44 "src/mimevel/core/ExecutorRecord.hx"
				return this;
			}
			#line default
		}
		
		
		public  string name;
		
		public  System.Type executorClass;
		
		/// <summary>
		/// Kept untyped and stored as passed in; nothing in this class calls it.
		/// </summary>
		public  object executorFunction;
		
		/// <summary>
		/// The flags from here down default to false. The modifiers above can only set them to
		/// true; __hx_setField can also set them back to false through Runtime.toBool.
		/// </summary>
		public  bool waitsForServerExecution;
		
		public  bool onlyInGuild;
		
		public  bool executesOnServerInOwnContext;
		
		public  bool isDevelopmentCommand;
		
		public  bool executesImmediatellyNotBatchable;
		
		public  bool canBeSkippedIfFailed;
		
		public  bool onlyForWorker;
		
		/// <summary>
		/// Handles writes of a numeric value. Only the executorFunction key is matched, and it
		/// stores the boxed double in that object field. Every other key, including those of the
		/// bool flags, is passed on to the base class.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 1658478475:
					{
						this.executorFunction = value;
						#line 10 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					default:
					{
						return base.__hx_setField_f(field, hash, value, handleProperties);
					}
					
				}
				#line default
			}
		}
		
		
		/// <summary>
		/// Maps each field key to its field, converting the value on the way: Runtime.toBool for
		/// the flags, Runtime.toString for name, and a direct cast to System.Type for
		/// executorClass. It returns the value it was given, not the converted one. Any key it does
		/// not know goes to the base class.
		/// </summary>
		public override   object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 1029907803:
					{
						this.onlyForWorker = global::haxe.lang.Runtime.toBool(value);
						#line 17 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 1894235287:
					{
						this.canBeSkippedIfFailed = global::haxe.lang.Runtime.toBool(value);
						#line 16 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 764871751:
					{
						this.executesImmediatellyNotBatchable = global::haxe.lang.Runtime.toBool(value);
						#line 15 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 622712666:
					{
						this.isDevelopmentCommand = global::haxe.lang.Runtime.toBool(value);
						#line 14 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 529374382:
					{
						this.executesOnServerInOwnContext = global::haxe.lang.Runtime.toBool(value);
						#line 13 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 219807618:
					{
						this.onlyInGuild = global::haxe.lang.Runtime.toBool(value);
						#line 12 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 1262601034:
					{
						this.waitsForServerExecution = global::haxe.lang.Runtime.toBool(value);
						#line 11 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 1658478475:
					{
						this.executorFunction = value;
						#line 10 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 1450036709:
					{
						this.executorClass = ((global::System.Type) (value) );
						#line 9 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					case 1224700491:
					{
						this.name = global::haxe.lang.Runtime.toString(value);
						#line 8 "src/mimevel/core/ExecutorRecord.hx"
						return value;
					}
					
					
					default:
					{
						return base.__hx_setField(field, hash, value, handleProperties);
					}
					
				}
				#line default
			}
		}
		
		
		/// <summary>
		/// A modifier key returns a Closure bound to this instance, so calling that closure later
		/// changes this record. A field key returns the field's current value, with the flags
		/// boxed.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 1908667345:
					{
						return new global::haxe.lang.Closure(this, "Immediate", 1908667345);
					}
					
					
					case 3404213:
					{
						return new global::haxe.lang.Closure(this, "Dev", 3404213);
					}
					
					
					case 331467944:
					{
						return new global::haxe.lang.Closure(this, "ServerCommand", 331467944);
					}
					
					
					case 1609188107:
					{
						return new global::haxe.lang.Closure(this, "Skippable", 1609188107);
					}
					
					
					case 2117248158:
					{
						return new global::haxe.lang.Closure(this, "Worker", 2117248158);
					}
					
					
					case 1568636546:
					{
						return new global::haxe.lang.Closure(this, "Delayed", 1568636546);
					}
					
					
					case 100253550:
					{
						return new global::haxe.lang.Closure(this, "InGuild", 100253550);
					}
					
					
					case 1029907803:
					{
						#line 25 "src/mimevel/core/ExecutorRecord.hx"
						return this.onlyForWorker;
					}
					
					
					case 1894235287:
					{
						#line 29 "src/mimevel/core/ExecutorRecord.hx"
						return this.canBeSkippedIfFailed;
					}
					
					
					case 764871751:
					{
						#line 20 "src/mimevel/core/ExecutorRecord.hx"
						return this.executesImmediatellyNotBatchable;
					}
					
					
					case 622712666:
					{
						#line 39 "src/mimevel/core/ExecutorRecord.hx"
						return this.isDevelopmentCommand;
					}
					
					
					case 529374382:
					{
						#line 35 "src/mimevel/core/ExecutorRecord.hx"
						return this.executesOnServerInOwnContext;
					}
					
					
					case 219807618:
					{
						#line 13 "src/mimevel/core/ExecutorRecord.hx"
						return this.onlyInGuild;
					}
					
					
					case 1262601034:
					{
						#line 11 "src/mimevel/core/ExecutorRecord.hx"
						return this.waitsForServerExecution;
					}
					
					
					case 1658478475:
					{
						#line 10 "src/mimevel/core/ExecutorRecord.hx"
						return this.executorFunction;
					}
					
					
					case 1450036709:
					{
						#line 9 "src/mimevel/core/ExecutorRecord.hx"
						return this.executorClass;
					}
					
					
					case 1224700491:
					{
						#line 8 "src/mimevel/core/ExecutorRecord.hx"
						return this.name;
					}
					
					
					default:
					{
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				#line default
			}
		}
		
		
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 1658478475:
					{
						#line 10 "src/mimevel/core/ExecutorRecord.hx"
						return global::haxe.lang.Runtime.toDouble(this.executorFunction);
					}
					
					
					default:
					{
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				#line default
			}
		}
		
		
		/// <summary>
		/// Dispatches the seven modifiers by key. None of them takes arguments, so dynargs is not
		/// read, and each returns this record.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 1908667345:
					{
						#line 43 "src/mimevel/core/ExecutorRecord.hx"
						return this.Immediate();
					}
					
					
					case 3404213:
					{
						#line 39 "src/mimevel/core/ExecutorRecord.hx"
						return this.Dev();
					}
					
					
					case 331467944:
					{
						#line 35 "src/mimevel/core/ExecutorRecord.hx"
						return this.ServerCommand();
					}
					
					
					case 1609188107:
					{
						#line 29 "src/mimevel/core/ExecutorRecord.hx"
						return this.Skippable();
					}
					
					
					case 2117248158:
					{
						#line 25 "src/mimevel/core/ExecutorRecord.hx"
						return this.Worker();
					}
					
					
					case 1568636546:
					{
						#line 20 "src/mimevel/core/ExecutorRecord.hx"
						return this.Delayed();
					}
					
					
					case 100253550:
					{
						#line 13 "src/mimevel/core/ExecutorRecord.hx"
						return this.InGuild();
					}
					
					
					default:
					{
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				#line default
			}
		}
		
		
		/// <summary>
		/// Lists only the data fields, not the modifiers, and appends them before the inherited
		/// field names.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			unchecked
			{
				#line default
				baseArr.push("onlyForWorker");
				baseArr.push("canBeSkippedIfFailed");
				baseArr.push("executesImmediatellyNotBatchable");
				baseArr.push("isDevelopmentCommand");
				baseArr.push("executesOnServerInOwnContext");
				baseArr.push("onlyInGuild");
				baseArr.push("waitsForServerExecution");
				baseArr.push("executorFunction");
				baseArr.push("executorClass");
				baseArr.push("name");
				{
					#line default
					{
						#line default
						base.__hx_getFields(baseArr);
					}
					
				}
				#line default
			}
		}
		
		
	}
}
