/*
 * Holds one registered handler for a service result and dispatches to it. use_result takes
 * CopyObject.copyObject of args.result and prefers executorInstance, calling its use_result with
 * the result, client_params and time. Without an instance it validates the result and calls
 * executorFunction with the result alone; with neither set it only logs. NotifyOnFail makes the
 * function path log a thrown Error and record its error_code on args instead of letting it escape.
 * It returns the record so it can be chained after registration.
 */
using System;
using haxe.lang;
namespace mimevel
{
	
	public class ServiceExecutorRecord : haxe.lang.HxObject
	{
		public ServiceExecutorRecord(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public ServiceExecutorRecord(string name, object executorInstance, object executorFunction) : this(haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.ServiceExecutorRecord.__hx_ctor_mimevel_ServiceExecutorRecord(this, name, executorInstance, executorFunction);
		}
		
		
		public static   void __hx_ctor_mimevel_ServiceExecutorRecord(global::mimevel.ServiceExecutorRecord __hx_this, string name, object executorInstance, object executorFunction)
		{
			__hx_this.name = name;
			__hx_this.executorInstance = executorInstance;
			__hx_this.executorFunction = executorFunction;
		}
		
		
		public  string name;
		
		public  object executorInstance;
		
		public  object executorFunction;
		
		/// <summary>
		/// Defaults to false, so Errors from executorFunction propagate unless NotifyOnFail has
		/// been called.
		/// </summary>
		public  bool notifyOnFail;
		
		public virtual   void use_result(object args)
		{
			// Only the result field is passed on as the payload; client_params and time also reach
			// an instance, but service_id and the other args fields do not.
			object result = global::haxe.root.CopyObject.copyObject<object>(((object) (global::haxe.lang.Runtime.getField(args, "result", 142895325, true)) ));
			// An instance takes precedence: when both instance and function are set, the function
			// is never called and none of the validation below runs.
			if (( this.executorInstance != default(object) ))
			{
				global::haxe.lang.Runtime.callField(this.executorInstance, "use_result", 744322325, new global::haxe.root.Array<object>(new object[]{result, global::haxe.lang.Runtime.getField(args, "client_params", 1498870266, true), global::haxe.lang.Runtime.getField(args, "time", 1291635725, true)}));
				global::haxe.root.globals.context.env.log(( ( ( ( "execute instance " + this.name ) + " " ) + global::haxe.root.Std.@string(args) ) ));
			}
			else if (( this.executorFunction != default(object) ))
			{
				// The checks below run only on the function path. An expires_date is accepted when
				// it is an int or a whole-valued number, so 12 and 12.0 pass while 12.5 or a
				// string throw.
				bool hasExpiresDate = global::haxe.root.Reflect.hasField(result, "expires_date");
				bool error;
				if (hasExpiresDate)
				{
					bool _g;
					object o = ((object) (global::haxe.lang.Runtime.getField(result, "expires_date", 1330554329, true)) );
					_g = ! ( ( ((o is int)) || ((o is uint)) ) || ( global::haxe.lang.Runtime.isInt(((object) (o) )) ) );
					bool _g1;
					if (_g)
					{
						bool _g2;
						object o1 = ((object) (global::haxe.lang.Runtime.getField(result, "expires_date", 1330554329, true)) );
						_g2 = ( ( ( o1 is double )) || ( ( ( o1 is int )) || ( ( o1 is uint )) ) );
						bool _g3;
						if (_g2)
						{
							// The remainder is taken on the double value, so a fractional double sets
							// error, as does a non-numeric value.
							_g3 = ( (global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(result, "expires_date", 1330554329, true)) % 1) == 0 );
						}
						else
						{
							_g3 = false;
						}
						
						
						_g1 = ! ( _g2 && _g3 );
					}
					else
					{
						_g1 = false;
					}
					
					
					// _g is true when the value is not an int, and _g1 is true when it is also not
					// a whole-valued number; both must hold to flag it.
					error = ( _g && _g1 );
				}
				else
				{
					error = false;
				}
				
				if (( hasExpiresDate && error ))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("service_args.expires_date: Значение должно быть целым", default(string)));
				}
				
				// A present type_id must be a string; an absent one is allowed.
				if (( global::haxe.root.Reflect.hasField(result, "type_id") && ! (( ( global::haxe.lang.Runtime.getField(result, "type_id", 2027188096, true) is string )) ) ))
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("service_args.type_id: Значение должно быть строкой", default(string)));
				}
				
				// The executor function is called with no receiver and this one-element argument
				// list.
				global::haxe.root.Array args1 = new global::haxe.root.Array<object>(new object[]{((object) (result) )});
				if (this.notifyOnFail)
				{
					try
					{
						global::haxe.root.Reflect.callMethod(default(object), this.executorFunction, args1);
					}
					catch (global::System.Exception __temp_catchallException31)
					{
						// The caught exception is stored in Exceptions.exception. A wrapped
						// HaxeException is unwrapped so the type test below sees the thrown Haxe
						// value.
						global::haxe.lang.Exceptions.exception = __temp_catchallException31;
						object _g4 = ((object) (__temp_catchallException31) );
						if (_g4 is global::haxe.lang.HaxeException)
						{
							_g4 = ((global::haxe.lang.HaxeException) (__temp_catchallException31) ).obj;
						}
						
						if (( _g4 is global::haxe.root.Error ))
						{
							global::haxe.root.Error error1 = ((global::haxe.root.Error) (_g4) );
							{
								global::haxe.root.globals.context.env.log(( ( ( ( ( ( "notifying error:" + global::haxe.root.Std.@string(error1) ) + " on executing name:" ) + this.name ) + " params:" ) + global::haxe.root.Std.@string(args1) ) ));
								// Writes onto the caller's args object, so the caller can see the
								// failure after this returns normally.
								global::haxe.lang.Runtime.setField(args, "executor_error_code", 1262999280, ((object) (error1.error_code) ));
							}
							
						}
						else
						{
							// Anything other than an Error is rethrown unchanged, so notifyOnFail
							// only absorbs Error values.
							throw;
						}
						
					}
					
					
				}
				else
				{
					global::haxe.root.Reflect.callMethod(default(object), this.executorFunction, args1);
				}
				
				// This log runs after a normal call and after an absorbed Error alike.
				global::haxe.root.globals.context.env.log(( ( ( ( "execute func " + this.name ) + " " ) + global::haxe.root.Std.@string(args1) ) ));
			}
			else
			{
				global::haxe.root.globals.context.env.log(( "execute empty " + this.name ));
			}
			
		}
		
		
		/// <summary>
		/// Returns this so the call can be chained on the record a Services registration method
		/// returns.
		/// </summary>
		public virtual   global::mimevel.ServiceExecutorRecord NotifyOnFail()
		{
			this.notifyOnFail = true;
			return this;
		}
		
		
		public override   double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			switch (hash)
			{
				case 1658478475:
				{
					this.executorFunction = ((object) (@value) );
					return @value;
				}
				
				
				case 677958664:
				{
					this.executorInstance = ((object) (@value) );
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, @value, handleProperties);
				}
				
			}
			
		}
		
		
		public override   object __hx_setField(string field, int hash, object @value, bool handleProperties)
		{
			switch (hash)
			{
				case 1409732166:
				{
					this.notifyOnFail = global::haxe.lang.Runtime.toBool(@value);
					return @value;
				}
				
				
				case 1658478475:
				{
					this.executorFunction = @value;
					return @value;
				}
				
				
				case 677958664:
				{
					this.executorInstance = @value;
					return @value;
				}
				
				
				case 1224700491:
				{
					this.name = global::haxe.lang.Runtime.toString(@value);
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Method names come back as Closure objects bound to this record, while field names return
		/// the stored value.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 471407206:
				{
					return new global::haxe.lang.Closure(this, "NotifyOnFail", 471407206);
				}
				
				
				case 744322325:
				{
					return new global::haxe.lang.Closure(this, "use_result", 744322325);
				}
				
				
				case 1409732166:
				{
					return this.notifyOnFail;
				}
				
				
				case 1658478475:
				{
					return this.executorFunction;
				}
				
				
				case 677958664:
				{
					return this.executorInstance;
				}
				
				
				case 1224700491:
				{
					return this.name;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			switch (hash)
			{
				case 1658478475:
				{
					return global::haxe.lang.Runtime.toDouble(this.executorFunction);
				}
				
				
				case 677958664:
				{
					return global::haxe.lang.Runtime.toDouble(this.executorInstance);
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// use_result returns nothing, so the dispatcher breaks out and returns null for it.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 471407206:
				{
					return this.NotifyOnFail();
				}
				
				
				case 744322325:
				{
					this.use_result(dynargs[0]);
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return default(object);
		}
		
		
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			baseArr.push("notifyOnFail");
			baseArr.push("executorFunction");
			baseArr.push("executorInstance");
			baseArr.push("name");
			base.__hx_getFields(baseArr);
		}
		
	}
}
