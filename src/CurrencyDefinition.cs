/*
 * Maps currency names to the countries and country codes that use them, and answers which currency
 * a country code belongs to. Parse treats every top-level property name as a currency key and
 * copies its "countries" and "country_codes" lists as strings.
 */
using System;
using System.Collections.Generic;

public class CurrencyDefinition : BaseDefinition
{
    private Dictionary<string, CurrencyGeo> Data;

    public CurrencyDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        Parse(hash);
    }

    void Parse(AJSValue hash)
    {
        Data = new Dictionary<string, CurrencyGeo>();

        foreach (string name in hash.GetPropertyNames())
        {
            AJSValue value = hash[name];
            Data[name] = new CurrencyGeo();

            Data[name].Countries = new List<string>();
            foreach (var item in value.GetProperty("countries").ToList())
                Data[name].Countries.Add(item.ToString());

            Data[name].CountryCodes = new List<string>();
            foreach (var item in value.GetProperty("country_codes").ToList())
                Data[name].CountryCodes.Add(item.ToString());
        }
    }

    /// <summary>
    /// This is a linear scan in dictionary enumeration order, and the first currency whose code
    /// list contains the exact string wins. A code listed under two currencies therefore resolves
    /// to whichever comes first, and a code found nowhere returns "USD".
    /// </summary>
    public string GetCurrencyByCountryCode(string code)
    {
        foreach(string key in Data.Keys )
        {
            if ( Data[key].CountryCodes.Contains(code) )
                return key;
        }
        return "USD";
    }
}
