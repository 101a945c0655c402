/*
 * Implements IFactory by wrapping raw .NET and Haxe runtime objects in HaxeValue, an AJSValue
 * whose type checks, conversions, field access and array access go through HaxeHelper. On
 * construction, long values become double and other types that ModelParser can turn into basic
 * values are converted. Every property or element read returns a fresh wrapper. Script-based
 * creation and method invocation throw NotSupportedException, and release and protect do nothing.
 */
using System;
using System.Collections.Generic;
using Guilds.Parsing;

public class HaxeFactory : IFactory
{
    internal class HaxeValue : AJSValue
    {
        /// <summary>
        /// Internal so that HaxeJSON and HaxeJSValueUtil can unwrap the raw object.
        /// </summary>
        internal object _object;

        public HaxeValue(object _object)
        {
            if (_object == null)
            {
                this._object = null;
            }
            else if (_object is long)
            {
                // Storing longs as double lets IsNumber hold for them. For example, 5L is stored
                // as 5.0.
                _object = Convert.ToDouble((long)_object);
            }
            else if (ModelParser.CanToBasic(_object.GetType()))
            {
                object convert = ModelParser.ToBasic(_object);
                _object = convert;
            }
            this._object = _object; 
        }

        public override bool IsNull { get { return _object == null; } }
        public override bool IsBool { get { return _object is bool; } }
        /// <summary>
        /// Only double and int count as numbers. Any other numeric type left after construction
        /// reports false.
        /// </summary>
        public override bool IsNumber { get { return _object is double || _object is int; } }
        public override bool IsString { get { return _object is string; } }
        public override bool IsObject { get { return HaxeHelper.IsObject(_object); } }

        public override bool AsBool { get { return (bool)_object; } }
        public override double AsNumber { get { return (_object is double) ? (double)_object : Convert.ToDouble(_object); } }
        /// <summary>
        /// Convert.ToInt32 rounds a double to the nearest integer, with halves going to the even
        /// number. So 2.5 becomes 2 and 3.7 becomes 4.
        /// </summary>
        public override int AsInt { get { return (_object is int) ? (int)_object : Convert.ToInt32(_object); } }
        public override string AsString { get { return (string)_object; } }

        /// <summary>
        /// Reads the runtime object's "length" field and casts it to int.
        /// </summary>
        public override int Size { get { return (int)HaxeHelper.GetField(_object, "length"); } }

        public override AJSValue this[int i] { get { return CreateNew(HaxeHelper.GetArrayElement(_object, i)); } }
        public override AJSValue this[string name] { get { return GetProperty(name); } }

        public override List<string> GetPropertyNames() 
        { 
            return HaxeHelper.GetFields(_object); 
        }
        public override bool HasProperty(string name) 
        { 
            // Non-objects report false without querying the runtime.
            return IsObject && HaxeHelper.HasField(_object, name); 
        }
        public override AJSValue GetProperty(string name) 
        { 
            return CreateNew(HaxeHelper.GetField(_object, name)); 
        }
        public override void SetProperty(string name, AJSValue v) 
        { 
            // The value must be a HaxeValue, since its raw object is stored directly.
            HaxeHelper.SetField(_object, name, ((HaxeValue)v)._object); 
        }
        public override AJSValue Invoke(string method, AJSValue[] values)
        {
            throw new NotSupportedException();
        }
        public override List<AJSValue> ToList()
        {
            Array array = HaxeHelper.GetNativeArray(_object);
            List<AJSValue> result = new List<AJSValue>(array.Length);
            foreach (var value in array)
            {
                result.Add(CreateNew(value));    
            }
            return result;
        }

        /// <summary>
        /// Any failure while wrapping is rethrown with context, and the original exception is kept
        /// as the inner exception.
        /// </summary>
        private AJSValue CreateNew(object obj)
        {
            try
            {
                return new HaxeValue(obj);
            }
            catch (Exception e)
            {
                throw new Exception("New HaxeValue creation exception", e);
            }
        }
        public override string ToString()
        {
            return _object.ToString();
        }

        /// <summary>
        /// If the base conversion fails, the raw object is returned as-is when it already is an
        /// instance of the requested type.
        /// </summary>
        public override bool TryAs(Type type, out object result)
        {
            var TryAs=base.TryAs(type, out result);
            if (!TryAs&&type.IsInstanceOfType(_object))
            {
                result = _object;
                return true;
            }
            return TryAs;
        }
    }

    public AJSValue CreateValue(string script, string funcName, AJSValue[] args)
    {
        throw new NotSupportedException();
    }

    public AJSValue CreateValue(object obj)
    {
        return new HaxeValue(obj);
    }

    public void ReleaseObject(AJSValue obj)
    {
    }

    public void ProtectObject(AJSValue obj)
    {
    }
}
