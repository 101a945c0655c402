/*
 * Reads a rage modifier and a list of battle turn numbers from a parsed hash; each Parse call
 * replaces both properties with fresh values.
 */
using System.Collections.Generic;

public class DLFTournamentBattleRageModificator
{
	private const string RAGE_MODIFICATOR_KEY	= "rage_modificator";
	private const string BATTLE_TURNS_KEY		= "battle_turns";
	
	public int RageModificator { get; private set; }
	public List<int> BattleTurns { get; private set; }
	
	public void Parse(AJSValue _hash)
	{
		RageModificator = _hash[RAGE_MODIFICATOR_KEY].AsInt;
		
		BattleTurns = new List<int>();
		
		foreach(AJSValue item in _hash[BATTLE_TURNS_KEY].ToList())
			BattleTurns.Add(item.AsInt);
	}
}
