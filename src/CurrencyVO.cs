/*
 * Builds a snapshot of currency settings from a string dictionary, parsing each known key only if
 * it is present, so missing keys leave that property at 0 or null. UserCurrencyOrDefault needs
 * both currency strings set. UpdateGeoCurrency can later replace the geo currency through a
 * country-code lookup, which changes what UserCurrencyOrDefault returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class CurrencyVO
{
    /// <summary>
    /// This stays null when "country_code" is absent, and because it is readonly only the
    /// constructor can set it.
    /// </summary>
    private readonly string CountryCode;


    public CurrencyVO(Dictionary<string, string> data)
    {
        if (data.ContainsKey("currency_exchange"))
        {
            CurrencyExchange = Convert.ToSingle(data["currency_exchange"], CultureInfo.InvariantCulture);
        }

        if (data.ContainsKey("currency_exchange_inverse"))
        {
            CurrencyExchangeInverse = Convert.ToSingle(data["currency_exchange_inverse"], CultureInfo.InvariantCulture);
        }
        
        if (data.ContainsKey("currency_offset"))
        {
            // Unlike the float parses, this one uses the current culture, and it throws on
            // negative, non-numeric or out-of-range text.
            CurrencyOffset = Convert.ToUInt32(data["currency_offset"]);
        }        
        
        if (data.ContainsKey("usd_exchange"))
        {
            UsdExchange = Convert.ToSingle(data["usd_exchange"], CultureInfo.InvariantCulture);
        }
        
        if (data.ContainsKey("usd_exchange_inverse"))
        {
            UsdExchangeInverse = Convert.ToSingle(data["usd_exchange_inverse"], CultureInfo.InvariantCulture);
        }

        if (data.ContainsKey("user_currency"))
        {
            UserCurrency = data["user_currency"];
        }

        if (data.ContainsKey("geo_currency"))
        {
            GeoCurrency = data["geo_currency"];
        }

        if (data.ContainsKey("country_code"))
        {
            CountryCode = data["country_code"];
        }
    }


    public float CurrencyExchange { get; private set; }

    public float CurrencyExchangeInverse { get; private set; }

    public uint CurrencyOffset { get; private set; }

    public float UsdExchange { get; private set; }

    public float UsdExchangeInverse { get; private set; }

    public string UserCurrency { get; private set; }

    public string GeoCurrency { get; private set; }

    public string UserCurrencyOrDefault
    {
        get
        {
            if (string.IsNullOrEmpty(UserCurrency) || string.IsNullOrEmpty(GeoCurrency))
            {
                throw new Exception("Currency object is not initialized!");
            }

            // Strings are compared ordinally and case-sensitively, so user "EUR" with geo "GBP"
            // yields "USD", and only an exact match keeps the user's currency.
            return UserCurrency == GeoCurrency ? UserCurrency : "USD";
        }
    }


    public void UpdateGeoCurrency(CurrencyDefinition currencySettings)
    {
        // With no country code, the existing geo currency is kept unchanged.
        if (!string.IsNullOrEmpty(CountryCode))
        {
            GeoCurrency = currencySettings.GetCurrencyByCountryCode(CountryCode);
        }
    }
}
