/*
 * Adds an optional food amount to an object definition; FarmDefinition scales it per farm through
 * Food.Value.
 */
using System;


public class CropDefinition : ObjectDefinition
{
	public CropDefinition(String typeId, AJSValue hash, IDefGenerator generator)
		: base(typeId, hash, generator)
	{
		Parse(hash);
	}

    public int? Food { get; private set; }

	private void Parse(AJSValue hash)
	{
        Food = ConvertToNullable<int>(hash["food"]);   
	}
}
