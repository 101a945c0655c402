/*
 * Keeps a registry of named query handlers and runs them by name. register wraps a function in a
 * QueryExecutorRecord and stores it in the dynamic records object under the given name. execute
 * looks that name up and passes the argument array to the record's run. A name must be registered
 * before execute is called with it, or execute throws.
 */
namespace mimevel.core
{
	public class QueryExecutor : haxe.lang.HxObject
	{
		/// <summary>
		/// Skips initialization, so records stays null and both register and execute would be
		/// working on a null object.
		/// </summary>
		public QueryExecutor(haxe.lang.EmptyObject empty)
		{
			unchecked
			{
			}
			#line default
		}
		
		
		public QueryExecutor()
		{
			unchecked
			{
				mimevel.core.QueryExecutor.__hx_ctor_mimevel_core_QueryExecutor(this);
			}
			#line default
		}
		
		
		/// <summary>
		/// Starts records as an empty DynamicObject with no fields.
		/// </summary>
		public static   void __hx_ctor_mimevel_core_QueryExecutor(mimevel.core.QueryExecutor __hx_this)
		{
			unchecked
			{
				__hx_this.records = ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) );
			}
			#line default
		}
		
		
		/// <summary>
		/// Looks up the record with Reflect.field. If nothing is stored under name, it throws a
		/// wrapped Error whose message includes the name. Otherwise it returns whatever run
		/// returns, which depends on that record's returnsErrorCode flag.
		/// </summary>
		public virtual   object execute(string name, global::haxe.root.Array args)
		{
			unchecked
			{
				#line 26 "src/mimevel/core/QueryExecutor.hx"
				mimevel.core.QueryExecutorRecord r = ((mimevel.core.QueryExecutorRecord) (global::haxe.root.Reflect.field(this.records, name)) );
				#line 27 "src/mimevel/core/QueryExecutor.hx"
				if (r == null)
				{
					#line 28 "src/mimevel/core/QueryExecutor.hx"
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Запрос ", ((string) (name) )), " не зарегистрирован!"), ((string) (null) )));
				}
				
				#line 31 "src/mimevel/core/QueryExecutor.hx"
				return r.run(args);
			}
			#line default
		}
		
		
		/// <summary>
		/// A dynamic object whose field names are query names and whose values are
		/// QueryExecutorRecord instances.
		/// </summary>
		public  object records;
		
		/// <summary>
		/// Calling register again with the same name overwrites the field, so the later record
		/// replaces the earlier one. It returns the new record so that ReturnsErrorCode can be
		/// chained, as in register("q", f).ReturnsErrorCode().
		/// </summary>
		public  mimevel.core.QueryExecutorRecord register(string name, object f)
		{
			unchecked
			{
				#line 24 "src/mimevel/core/QueryExecutor.hx"
				mimevel.core.QueryExecutorRecord rec = new mimevel.core.QueryExecutorRecord(name, f);
				#line 25 "src/mimevel/core/QueryExecutor.hx"
				global::haxe.root.Reflect.setField(this.records, name, rec);
				#line 26 "src/mimevel/core/QueryExecutor.hx"
				return rec;
			}
			#line default
		}
		
		
		/// <summary>
		/// Both setters can replace the whole registry, including with a value that is not a
		/// dynamic object.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 821774530:
					{
						this.records = value;
						#line 7 "src/mimevel/core/QueryExecutor.hx"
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
		
		
		public override   object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 821774530:
					{
						this.records = value;
						#line 7 "src/mimevel/core/QueryExecutor.hx"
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
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					case 1352640099:
					{
						return new global::haxe.lang.Closure(this, "register", 1352640099);
					}
					
					
					case 1275922997:
					{
						return new global::haxe.lang.Closure(this, "execute", 1275922997);
					}
					
					
					case 821774530:
					{
						#line 7 "src/mimevel/core/QueryExecutor.hx"
						return this.records;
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
					case 821774530:
					{
						#line 7 "src/mimevel/core/QueryExecutor.hx"
						return global::haxe.lang.Runtime.toDouble(this.records);
					}
					
					
					default:
					{
						return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
					}
					
				}
				#line default
			}
		}
		
		
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			unchecked
			{
				#line default
				switch (hash)
				{
					// The dynamic call takes the name from dynargs[0], converted to a string, and
					// the handler from dynargs[1] unchanged.
					case 1352640099:
					{
						#line 24 "src/mimevel/core/QueryExecutor.hx"
						return this.register(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
					}
					
					
					// The argument array for the query is read from dynargs[1] and cast to Array.
					case 1275922997:
					{
						#line 9 "src/mimevel/core/QueryExecutor.hx"
						return this.execute(global::haxe.lang.Runtime.toString(dynargs[0]), ((global::haxe.root.Array) (dynargs[1]) ));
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
		/// Only records is reported as a field; register and execute are methods.
		/// </summary>
		public override   void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			unchecked
			{
				#line default
				baseArr.push("records");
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
