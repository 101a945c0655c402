/*
 * Keeps a registry of ServiceExecutorRecord objects in a dynamic object keyed by service id, and
 * routes incoming results to them. Records are registered with add_executor, add_function or
 * add_empty, each of which returns the new record so options such as NotifyOnFail can be set on
 * it. use_result reads args.service_id, finds the record under that id and hands it the whole args
 * object. A result for an id with no record throws, so registration must happen before results
 * arrive.
 */
using System;
using haxe.lang;
namespace mimevel
{
	public class Services : haxe.lang.HxObject
	{
		public Services(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Services() : this(haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.Services.__hx_ctor_mimevel_Services(this);
		}
		
		
		public static   void __hx_ctor_mimevel_Services(global::mimevel.Services __hx_this)
		{
			__hx_this.records = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			__hx_this.records = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
		}
		
		
		public  object records;
		
		public virtual   void use_result(object args)
		{
			// The record is looked up with service_id converted to text by Runtime.toString, so a
			// non-string id is matched by its text form.
			global::mimevel.ServiceExecutorRecord serviceRecord = ((global::mimevel.ServiceExecutorRecord) (global::haxe.root.Reflect.field(this.records, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true)))) );
			// A missing id yields null here and raises an Error naming the service id.
			if (( serviceRecord == default(global::mimevel.ServiceExecutorRecord) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(( ( "Для сервиса " + global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(args, "service_id", 2101159141, true)) ) + " не зарегистрирован обработчик" ), default(string)));
			}
			
			serviceRecord.use_result(((object) (args) ));
		}
		
		
		/// <summary>
		/// True when records has a field with that exact id, whatever kind of record it holds.
		/// </summary>
		public virtual   bool is_registered(string service_id)
		{
			return global::haxe.root.Reflect.hasField(this.records, service_id);
		}
		
		
		public virtual   global::mimevel.ServiceExecutorRecord add_executor(string service_id, object executorInstance)
		{
			// Rejects a null or empty id and a null instance before touching records.
			if (( (object) (service_id) == default(object) || service_id.Length == 0 || executorInstance == default(object) ))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Некорректные параметры.", default(string)));
			}
			
			// Unlike add_function and add_empty, this refuses an id that already has a record of
			// any kind.
			if (this.is_registered(service_id))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(( ( "Для сервиса " + service_id ) + " уже зарегистрирован обработчик" ), default(string)));
			}
			
			global::mimevel.ServiceExecutorRecord serviceRecord = new global::mimevel.ServiceExecutorRecord(service_id, executorInstance, default(object));
			global::haxe.root.Reflect.setField(this.records, service_id, ((object) (serviceRecord) ));
			return serviceRecord;
		}
		
		
		/// <summary>
		/// Performs no validation and no duplicate check. Registering an id again replaces its
		/// earlier record, and a later add_executor for that id throws.
		/// </summary>
		public virtual   global::mimevel.ServiceExecutorRecord add_function(string service_id, object executorFunction)
		{
			global::mimevel.ServiceExecutorRecord serviceRecord = new global::mimevel.ServiceExecutorRecord(service_id, default(object), executorFunction);
			global::haxe.root.Reflect.setField(this.records, service_id, ((object) (serviceRecord) ));
			return serviceRecord;
		}
		
		
		/// <summary>
		/// A record with neither instance nor function only logs when a result arrives, so a
		/// service id is accepted without a handler. Like add_function, it replaces any record
		/// under the same id.
		/// </summary>
		public virtual   global::mimevel.ServiceExecutorRecord add_empty(string service_id)
		{
			global::mimevel.ServiceExecutorRecord serviceRecord = new global::mimevel.ServiceExecutorRecord(service_id, default(object), default(object));
			global::haxe.root.Reflect.setField(this.records, service_id, ((object) (serviceRecord) ));
			return serviceRecord;
		}
		
		
		/// <summary>
		/// A double written to records is stored boxed; these runtime getters and setters expose
		/// only records and pass other names to the base class.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double @value, bool handleProperties)
		{
			switch (hash)
			{
				case 821774530:
				{
					this.records = ((object) (@value) );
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
				case 821774530:
				{
					this.records = @value;
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
			
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 1867596463:
				{
					return new global::haxe.lang.Closure(this, "add_empty", 1867596463);
				}
				
				
				case 963241014:
				{
					return new global::haxe.lang.Closure(this, "add_function", 963241014);
				}
				
				
				case 1685268081:
				{
					return new global::haxe.lang.Closure(this, "add_executor", 1685268081);
				}
				
				
				case 1813783287:
				{
					return new global::haxe.lang.Closure(this, "is_registered", 1813783287);
				}
				
				
				case 744322325:
				{
					return new global::haxe.lang.Closure(this, "use_result", 744322325);
				}
				
				
				case 821774530:
				{
					return this.records;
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
				case 821774530:
				{
					return global::haxe.lang.Runtime.toDouble(this.records);
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Dispatches runtime calls by name hash, converting the first argument to text for the
		/// registration methods; use_result returns null because it has no result.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1867596463:
				{
					return this.add_empty(global::haxe.lang.Runtime.toString(dynargs[0]));
				}
				
				
				case 963241014:
				{
					return this.add_function(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
				}
				
				
				case 1685268081:
				{
					return this.add_executor(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
				}
				
				
				case 1813783287:
				{
					return this.is_registered(global::haxe.lang.Runtime.toString(dynargs[0]));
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
			baseArr.push("records");
			base.__hx_getFields(baseArr);
		}
		
	}
}
