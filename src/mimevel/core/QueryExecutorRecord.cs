/*
 * Pairs a query name with the function that answers it and decides how the result is reported. run
 * calls the function with the argument array. With returnsErrorCode off, run returns the
 * function's own result. With it on, which the chainable ReturnsErrorCode sets, run returns "ok"
 * on success or the error_code of a thrown Error. The overrides expose the three fields and the
 * two methods to the haxe.lang dynamic field protocol.
 */
namespace mimevel.core
{
	public class QueryExecutorRecord : haxe.lang.HxObject
	{
		public QueryExecutorRecord(haxe.lang.EmptyObject empty)
		{
			unchecked
			{
			}
			#line default
		}
		
		
		public QueryExecutorRecord(string name, object executorFunction)
		{
			unchecked
			{
				mimevel.core.QueryExecutorRecord.__hx_ctor_mimevel_core_QueryExecutorRecord(this, name, executorFunction);
			}
			#line default
		}
		
		
		/// <summary>
		/// Stores name and function as given; returnsErrorCode keeps its default of false.
		/// </summary>
		public static   void __hx_ctor_mimevel_core_QueryExecutorRecord(mimevel.core.QueryExecutorRecord __hx_this, string name, object executorFunction)
		{
			unchecked
			{
				__hx_this.name = name;
				__hx_this.executorFunction = executorFunction;
			}
			#line default
		}
		
		
		/// <summary>
		/// Calls executorFunction through Reflect.callMethod with a null target, spreading the
		/// array as its arguments.
		/// </summary>
		public virtual   object run(global::haxe.root.Array args)
		{
			unchecked
			{
				#line 23 "src/mimevel/core/QueryExecutor.hx"
				// In error-code mode the function's own return value is discarded. The caller only
				// ever gets "ok" or an error code.
				if (this.returnsErrorCode)
				{
					#line 24 "src/mimevel/core/QueryExecutor.hx"
					try
					{
						#line 25 "src/mimevel/core/QueryExecutor.hx"
						global::haxe.root.Reflect.callMethod(null, this.executorFunction, args);
					}
					catch (global::System.Exception __temp_catchallException3)
					{
						#line 24 "src/mimevel/core/QueryExecutor.hx"
						global::haxe.lang.Exceptions.exception = __temp_catchallException3;
						
						#line 26 "src/mimevel/core/QueryExecutor.hx"
						object e = __temp_catchallException3;
						// A thrown value that is not a .NET exception reaches this point wrapped
						// in HaxeException. Unwrapping obj lets a thrown Error be recognized: a
						// query that does throw new Error(...) arrives here as a HaxeException
						// whose obj is that Error.
						if (e is global::haxe.lang.HaxeException)
						{
							e = ((global::haxe.lang.HaxeException) (__temp_catchallException3) ).obj;
						}
						
						#line 27 "src/mimevel/core/QueryExecutor.hx"
						// Only an Error becomes a return value, namely its error_code. Any other
						// thrown value is rethrown with its original stack.
						if (e is global::haxe.root.Error)
						{
							#line 28 "src/mimevel/core/QueryExecutor.hx"
							global::haxe.root.Error errorMsg = ((global::haxe.root.Error) (e) );
							#line 29 "src/mimevel/core/QueryExecutor.hx"
							return errorMsg.error_code;
						}
						else
						{
							#line 27 "src/mimevel/core/QueryExecutor.hx"
							throw;
						}
						
					}
					
					#line 30 "src/mimevel/core/QueryExecutor.hx"
					// Reached only when the call returned without throwing.
					return "ok";
				}
				
				#line 32 "src/mimevel/core/QueryExecutor.hx"
				// Without the flag, exceptions from the function reach the caller unchanged.
				return global::haxe.root.Reflect.callMethod(null, this.executorFunction, args);
			}
			#line default
		}
		
		
		public  string name;
		
		public  object executorFunction;
		
		/// <summary>
		/// Once ReturnsErrorCode sets this, only __hx_setField can clear it again.
		/// </summary>
		public  bool returnsErrorCode;
		
		public virtual   mimevel.core.QueryExecutorRecord ReturnsErrorCode()
		{
			unchecked
			{
				#line 18 "src/mimevel/core/QueryExecutor.hx"
				this.returnsErrorCode = true;
				#line 19 "src/mimevel/core/QueryExecutor.hx"
				return this;
			}
			#line default
		}
		
		
		/// <summary>
		/// Only executorFunction accepts a numeric write; every other key goes to the base class.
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
						#line 11 "src/mimevel/core/QueryExecutor.hx"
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
		/// Converts the flag with Runtime.toBool and name with Runtime.toString. executorFunction
		/// is stored as is. The original value is returned.
		/// </summary>
		public override   object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 612386514:
					{
						this.returnsErrorCode = global::haxe.lang.Runtime.toBool(value);
						#line 12 "src/mimevel/core/QueryExecutor.hx"
						return value;
					}
					
					
					case 1658478475:
					{
						this.executorFunction = value;
						#line 11 "src/mimevel/core/QueryExecutor.hx"
						return value;
					}
					
					
					case 1224700491:
					{
						this.name = global::haxe.lang.Runtime.toString(value);
						#line 10 "src/mimevel/core/QueryExecutor.hx"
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
		/// Method keys return closures bound to this record; field keys return current values.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 1048257266:
					{
						return new global::haxe.lang.Closure(this, "ReturnsErrorCode", 1048257266);
					}
					
					
					case 5695307:
					{
						return new global::haxe.lang.Closure(this, "run", 5695307);
					}
					
					
					case 612386514:
					{
						#line 12 "src/mimevel/core/QueryExecutor.hx"
						return this.returnsErrorCode;
					}
					
					
					case 1658478475:
					{
						#line 11 "src/mimevel/core/QueryExecutor.hx"
						return this.executorFunction;
					}
					
					
					case 1224700491:
					{
						#line 10 "src/mimevel/core/QueryExecutor.hx"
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
						#line 11 "src/mimevel/core/QueryExecutor.hx"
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
		/// run takes its argument array from dynargs[0]; ReturnsErrorCode takes no arguments and
		/// returns this record.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 1048257266:
					{
						#line 18 "src/mimevel/core/QueryExecutor.hx"
						return this.ReturnsErrorCode();
					}
					
					
					case 5695307:
					{
						#line 22 "src/mimevel/core/QueryExecutor.hx"
						return this.run(((global::haxe.root.Array) (dynargs[0]) ));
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
		/// Lists the three data fields ahead of the inherited ones.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			unchecked
			{
				#line default
				baseArr.push("returnsErrorCode");
				baseArr.push("executorFunction");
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
