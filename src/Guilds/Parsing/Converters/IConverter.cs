/*
 * An internal value converter: a check by model type and To or From mode, conversions either way
 * or from an AJSValue, and a Haxe type name.
 */
using System;

namespace Guilds.Parsing.Converters 
{
	enum ConvertMode 
	{
		To,
		From
	}
	
	interface IConverter 
	{
		bool	CanConvert		(Type modelType, ConvertMode mode);
        object	To				(Type modelType, object modelValue);
		object	From			(Type modelType, object serializedValue);
		object	FromAJS			(Type modelType, AJSValue value);
		string	HaxeTypeName	(Type modelType);
	}
}
