/*
 * Data holder for two public string lists; both start null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrencyGeo
{
	public List<string> Countries;
	public List<string> CountryCodes;
}
