/*
 * Implements IFactory over the JavaScriptCore C API, which the JSCore class wraps. A single static
 * global context is shared by every factory, by JSON and by every JSCoreValue. Values are made by
 * evaluating a script and calling a named global function, or by converting a managed value. The
 * nested JSON class turns values into text and back using the engine's JSON.parse and
 * JSON.stringify. Native calls report failure through an exception out-parameter, which is checked
 * after each step and rethrown as a managed exception.
 */
using System;
using System.Collections.Generic;
using Guilds.Parsing;

public class JSCoreFactory : IFactory
{
	#region IFactory members
	
	public JSCoreFactory()
	{
		// The first factory creates the context; each factory retains it here and releases it in the
		// finalizer, so a later factory shares it with the wrappers already in use.
		_context = JSCore.JSGlobalContextRetain(_context != IntPtr.Zero ? _context : JSCore.JSGlobalContextCreate(IntPtr.Zero));
	}
	
	/// <summary>
	/// Balances the retain taken by this instance's constructor; as a finalizer it runs on the
	/// garbage collector's thread at an unpredictable time.
	/// </summary>
	~JSCoreFactory()
	{
		JSCore.JSGlobalContextRelease(_context);
	}

	public AJSValue CreateValue(string script, string funcName, AJSValue[] args)
	{
		IntPtr exception = IntPtr.Zero;

		//evaluate script
		var scriptHandle = JSCore.MakeString(script);
		JSCore.JSEvaluateScript(_context, scriptHandle, IntPtr.Zero, IntPtr.Zero, 1, ref exception);
		JSCore.JSStringRelease(scriptHandle);
		
		if(IntPtr.Zero != exception)
		{
			// The message is the JS stack the engine reports for the thrown value.
			throw new Exception(JSCore.GetExceptionStack(_context, exception));
		}

		//get global func
		var global = JSCore.JSContextGetGlobalObject(_context);
		var funcHandle = JSCore.MakeString(funcName);
		var func = JSCore.JSObjectGetProperty(_context, global, funcHandle, ref exception);
		JSCore.JSStringRelease(funcHandle);
		
		if(IntPtr.Zero != exception)
		{
			throw new Exception(JSCore.GetExceptionStack(_context, exception));
		}

		// The property may be any value; converting it to an object fails for undefined or null,
		// for example when the script defines no such function.
		var funcObject = JSCore.JSValueToObject(_context, func, ref exception);
		
		if(IntPtr.Zero != exception)
		{
			throw new Exception(JSCore.GetExceptionStack(_context, exception));
		}
		
		if(!JSCore.JSObjectIsFunction(_context, funcObject))
		{
			throw new Exception("Object is not a function");
		}
		var argsArray = new IntPtr[args.Length];
		for(int i = 0; i < args.Length; ++i)
		{
			// Every argument must be a JSCoreValue; any other AJSValue fails this cast.
			argsArray[i] = ((JSCoreValue)args[i])._object;
		}
		var result = JSCore.JSObjectCallAsFunction(_context, funcObject, IntPtr.Zero, (UIntPtr)argsArray.Length, argsArray, ref exception);

		if(IntPtr.Zero != exception)
		{
			throw new Exception(JSCore.GetExceptionStack(_context, exception));
		}

		// The result is protected so the JS garbage collector keeps it while managed code holds
		// the wrapper, and ReleaseObject undoes this. Without it, the handle could point at a
		// collected value.
		JSCore.JSValueProtect(_context, result);
		return new JSCoreValue(result);
	}
	
	public AJSValue CreateValue(object obj)
	{
		// Unlike the script overload, the converted value is not protected here; ProtectObject
		// does that when the caller needs it.
		return new JSCoreValue(obj);
	}

	public void ReleaseObject(AJSValue obj)
	{
		// Each JSValueProtect must be matched by one unprotect; calls nest, so a value protected
		// twice stays alive until it is released twice.
		JSCore.JSValueUnprotect(_context, ((JSCoreValue)obj)._object);
	}

	public void ProtectObject(AJSValue obj)
	{
		JSCore.JSValueProtect(_context, ((JSCoreValue)obj)._object);
	}
	
	#endregion

	#region internal fields

	/// <summary>
	/// Static, so the nested JSON and JSCoreValue types reach the same context without a reference
	/// to any factory.
	/// </summary>
	static IntPtr _context;

	#endregion

	#region public types

	public class JSON : IJSON
	{
		#region IJSON members
		
		/// <summary>
		/// Looks up the global JSON object and its parse and stringify methods once, and caches the
		/// raw handles for ToString and ToValue.
		/// </summary>
		public JSON()
		{
			IntPtr exception = IntPtr.Zero;
			var jsonHandle = JSCore.MakeString("JSON");;
			mJSONObject = JSCore.JSValueToObject(_context, JSCore.JSObjectGetProperty(_context, JSCore.JSContextGetGlobalObject(_context), jsonHandle, ref exception), ref exception);
			JSCore.JSStringRelease(jsonHandle);

			var parseHandle = JSCore.MakeString("parse");;
			mParseFunction = JSCore.JSValueToObject(_context, JSCore.JSObjectGetProperty(_context, mJSONObject, parseHandle, ref exception), ref exception);
			JSCore.JSStringRelease(parseHandle);

			var stringifyHandle = JSCore.MakeString("stringify");;
			mStringifyFunction = JSCore.JSValueToObject(_context, JSCore.JSObjectGetProperty(_context, mJSONObject, stringifyHandle, ref exception), ref exception);
			JSCore.JSStringRelease(stringifyHandle);
		}
		
		public string ToString(AJSValue v)
		{
			IntPtr exception = IntPtr.Zero;
			var valueObject = (JSCoreValue)v;

			// Calls stringify with the JSON object as this and the value as its only argument; for
			// example, an object with a = 1 gives {"a":1}.
			var result = JSCore.JSObjectCallAsFunction(_context, mStringifyFunction, mJSONObject, (UIntPtr)1, new IntPtr[]{valueObject._object}, ref exception);
		
			if(exception != IntPtr.Zero)
			{
				throw new Exception(JSCore.GetExceptionStack(_context, exception));
			}
			// The result is turned into a managed string at once and is not kept, so it is never
			// protected.
			return JSCore.ValueToString(_context, result);
		}

		public AJSValue ToValue(string json)
		{
			IntPtr exception = IntPtr.Zero;
			var strHandle = JSCore.MakeString(json);
			// The native string is copied into a JS string value, so its handle can be released
			// before parse runs.
			var str = JSCore.JSValueMakeString(_context, strHandle);
			JSCore.JSStringRelease(strHandle);
			var result = JSCore.JSObjectCallAsFunction(_context, mParseFunction, mJSONObject, (UIntPtr)1, new IntPtr[]{str}, ref exception);
		
			if(exception != IntPtr.Zero)
			{
				throw new Exception(JSCore.GetExceptionStack(_context, exception));
			}

			// The parsed result is protected like CreateValue's result, so the caller later
			// releases it through the factory's ReleaseObject.
			JSCore.JSValueProtect(_context, result);
			return new JSCoreValue(result);
		}
		
		#endregion

		#region internal fields

		IntPtr mJSONObject;
		IntPtr mParseFunction;
		IntPtr mStringifyFunction;

		#endregion
	}

	#endregion
	
	#region internal types
	
	private class JSCoreValue : AJSValue
	{
		#region internal constructors
		
		public JSCoreValue(IntPtr ptr)
		{
			_object = ptr;
		}
		
		public JSCoreValue(object obj)
		{
			// A boxed IntPtr is taken as an existing JS value handle and stored unchanged.
			if(obj is IntPtr)
			{
				_object = (IntPtr)obj;
			}
			else if(obj == null)
			{
				_object = JSCore.JSValueMakeNull(_context);
			}
			else
			{
				try
				{
					// Model types are first reduced to a basic value, then matched below. A type
					// matching none of the branches is rejected.
					if(ModelParser.CanToBasic(obj.GetType()))
					{
						var t = ModelParser.ToBasic(obj);
						obj = t;
					}
					if(obj is string)
					{
						var handle = JSCore.MakeString((string)obj);
						_object = JSCore.JSValueMakeString(_context, handle);
						JSCore.JSStringRelease(handle);
					}
					else if(obj is int)
					{
						// int, long, float and double all become JS numbers, which are doubles, so
						// a long above 2^53 in size is rounded.
						_object = JSCore.JSValueMakeNumber(_context, (int)obj);
					}
					else if(obj is long)
					{
						_object = JSCore.JSValueMakeNumber(_context, (long)obj);
					}
					else if (obj is double)
					{
						_object = JSCore.JSValueMakeNumber(_context, (double)obj);
					}
					else if (obj is float)
					{
						_object = JSCore.JSValueMakeNumber(_context, Convert.ToDouble((float)obj));
					}
					else if(obj is bool)
					{
						_object = JSCore.JSValueMakeBoolean(_context, (bool)obj);
					}
					else
					{
						throw new NotSupportedException(obj.GetType().FullName);
					}
				}
				catch(Exception e)
				{
					// Any failure in this block, including ModelParser errors and the
					// unsupported-type case, is rethrown with the original as the inner exception.
					throw new Exception("not supported type exception",e);
				}
			}
		}
		
		#endregion
		
		/// <summary>
		/// Raw handle to the JS value. The wrapper never protects or releases it; only the
		/// factory's methods do.
		/// </summary>
		public readonly IntPtr _object;

		#region public override members
		
		public override bool IsNull
		{
			get
			{
				// Undefined also counts as null, so a missing property read through GetProperty
				// reports IsNull.
				return JSCore.JSValueIsNull(_context, _object) || JSCore.JSValueIsUndefined(_context, _object);
			}
		}

		public override bool IsBool
		{
			get
			{
				return JSCore.JSValueIsBoolean(_context, _object);
			}
		}

		public override bool IsNumber
		{
			get
			{
				return JSCore.JSValueIsNumber(_context, _object);
			}
		}

		public override bool IsString
		{
			get
			{
				return JSCore.JSValueIsString(_context, _object);
			}
		}
		
		public override bool IsObject
		{
			get
			{
				return JSCore.JSValueIsObject(_context, _object);
			}
		}

		public override bool AsBool
		{
			get
			{
				return JSCore.JSValueToBoolean(_context, _object);
			}
		}

		public override double AsNumber
		{
			get
			{
				IntPtr exception = IntPtr.Zero;
				// Any conversion error placed in the exception slot is not examined, and the
				// engine's numeric result is returned as is.
				return JSCore.JSValueToNumber(_context, _object, ref exception);
			}
		}

		public override int AsInt
		{
			get
			{
				// The C# cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
				return (int)AsNumber;
			}
		}
		
		public override string AsString
		{
			get
			{
				// Only real JS strings pass; a number is not coerced to text here.
				if (!IsString)
				{
					throw new ArgumentException("value not string");
				}

				return JSCore.ValueToString(_context, _object);
			}
		}

		public override int Size
		{
			get
			{
				if (!IsObject)
				{
					throw new ArgumentException("!IsObject");
				}

				IntPtr exception = IntPtr.Zero;
				var obj = JSCore.JSValueToObject(_context, _object, ref exception);
				// Only enumerable names are copied, so for a JS array of three elements the size
				// is 3, because length is not enumerable.
				var namesArray = JSCore.JSObjectCopyPropertyNames(_context, obj);
				int count = (int)JSCore.JSPropertyNameArrayGetCount(namesArray);

				JSCore.JSPropertyNameArrayRelease(namesArray);

				return count;
			}
		}
		
		public override AJSValue this[int i]
		{
			get
			{ 
				if (!IsObject)
				{
					throw new ArgumentException("!IsObject");
				}

				IntPtr exception = IntPtr.Zero;
				var obj = JSCore.JSValueToObject(_context, _object, ref exception);
				// An index past the end yields undefined, wrapped as a value whose IsNull is true.
				return new JSCoreValue(JSCore.JSObjectGetPropertyAtIndex(_context, obj, (UIntPtr)i, ref exception));
			}
		}
		
		public override AJSValue this[string name] 
		{
			get 
			{
				// Delegates to GetProperty, so the same IsObject check and error apply.
				return this.GetProperty(name);
			}
		}

		public override List<string> GetPropertyNames()
		{
			IntPtr exception = IntPtr.Zero;
			var namesArray = JSCore.JSObjectCopyPropertyNames(_context, JSCore.JSValueToObject(_context, _object, ref exception));
			int count = (int)JSCore.JSPropertyNameArrayGetCount(namesArray);
			List<string> res = new List<string>();
			for(int i = 0; i < count; ++i)
			{
				// Each name is copied into a managed string before the name array is released
				// below.
				res.Add(JSCore.ExtractString(JSCore.JSPropertyNameArrayGetNameAtIndex(namesArray, (UIntPtr)i)));
			}
			JSCore.JSPropertyNameArrayRelease(namesArray);
			return res;
		}
		
		public override bool HasProperty(string name)
		{
			if(!IsObject)
			{
				throw new ArgumentException("!IsObject. Fild name = " + name);
			}
			IntPtr exception = IntPtr.Zero;
			var nameHandle = JSCore.MakeString(name);
			var obj = JSCore.JSValueToObject(_context, _object, ref exception);
			// The name handle is released only after the lookup, since the check reads it.
			var result = JSCore.JSObjectHasProperty(_context, obj, nameHandle);
			JSCore.JSStringRelease(nameHandle);
			return result;
		}
		
		public override AJSValue GetProperty(string name)
		{
			if(!IsObject)
			{
				throw new ArgumentException("!IsObject. Fild name = " + name);
			}
			IntPtr exception = IntPtr.Zero;
			var nameString = JSCore.MakeString(name);
			var obj = JSCore.JSValueToObject(_context, _object, ref exception);
			var result = JSCore.JSObjectGetProperty(_context, obj, nameString, ref exception);
			JSCore.JSStringRelease(nameString);
			return new JSCoreValue(result);
		}
		
		public override void SetProperty(string name, AJSValue v)
		{
			if (!IsObject)
			{
				throw new ArgumentException("!IsObject");
			}
			
			var value = (JSCoreValue)v;
			IntPtr exception = IntPtr.Zero;
			var obj = JSCore.JSValueToObject(_context, _object, ref exception);
			var nameHandle = JSCore.MakeString(name);
			// Attributes None leave the new property writable, enumerable and deletable.
			JSCore.JSObjectSetProperty(_context, obj, nameHandle, value._object, JSCore.JSPropertyAttributes.None, ref exception);
			JSCore.JSStringRelease(nameHandle);
		}
		
		public override AJSValue Invoke(string method, AJSValue[] values)
		{
			IntPtr exception = IntPtr.Zero;
			var obj = JSCore.JSValueToObject(_context, _object, ref exception);
			if(exception != IntPtr.Zero)
			{
				// Unlike the factory, errors here use the thrown value's string form, not its JS
				// stack.
				throw new Exception(JSCore.ValueToString(_context, exception));
			}
			var name = JSCore.MakeString(method);
			var func = JSCore.JSObjectGetProperty(_context, obj, name, ref exception);
			JSCore.JSStringRelease(name);
			if(exception != IntPtr.Zero)
			{
				throw new Exception(JSCore.ValueToString(_context, exception));
			}
			
			if (!JSCore.JSValueIsObject(_context, func))
			{
				// A missing method gives undefined, which gets its own message so it can be told
				// apart from a property that is not an object.
				if(JSCore.JSValueIsNull(_context, func) || JSCore.JSValueIsUndefined(_context, func))
				{
					throw new Exception("error in Invoke !JSValueIsObject IS NULL");
				}

				throw new Exception("error in Invoke !JSValueIsObject");
			}
			
			var funcObject = JSCore.JSValueToObject(_context, func, ref exception);
			if(exception != IntPtr.Zero)
			{
				throw new Exception(JSCore.ValueToString(_context, exception));
			}
			
			if (!JSCore.JSObjectIsFunction(_context, funcObject))
			{
				throw new Exception("error in Invoke !JSObjectIsFunction");
			}
			
			var argsArray = new IntPtr[values.Length];
			for(int i = 0; i < values.Length; ++i)
			{
				// A null argument is passed as a zero handle and not converted to JS null.
				argsArray[i] = values[i] == null ? IntPtr.Zero : ((JSCoreValue)values[i])._object;
			}
			
			// The wrapped object is passed as this, so the method runs as obj.method(...); the
			// result is not protected.
			var result = JSCore.JSObjectCallAsFunction(_context, funcObject, obj, (UIntPtr)argsArray.Length, argsArray, ref exception);
			
			if(exception != IntPtr.Zero)
			{
				throw new Exception(JSCore.ValueToString(_context, exception));
			}
			return new JSCoreValue(result);
		}

		public override List<AJSValue> ToList()
		{
			if (!IsObject)
			{
				throw new ArgumentException("!IsObject");
			}

			IntPtr exception = IntPtr.Zero;

			var obj = JSCore.JSValueToObject(_context, _object, ref exception);
			var namesArray = JSCore.JSObjectCopyPropertyNames(_context, obj);
			int count = (int)JSCore.JSPropertyNameArrayGetCount(namesArray);
			List<AJSValue> res = new List<AJSValue>();

			for (int i = 0; i < count; ++i)
			{
				var nValue = JSCore.JSPropertyNameArrayGetNameAtIndex(namesArray, (UIntPtr)i);
				// Values come in the order of the enumerated names and the names themselves are
				// dropped; for an array this gives the elements in index order.
				res.Add(new JSCoreValue(JSCore.JSObjectGetProperty(_context, obj, nValue, ref exception)));
			}

			JSCore.JSPropertyNameArrayRelease(namesArray);
			return res;
		}
		
		#endregion

	}
	
	#endregion
};
