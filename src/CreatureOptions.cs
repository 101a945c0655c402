/*
 * CreatureOptions is a plain data holder: mMoneyPM (zero by default), a level and a list of
 * BaseType values.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreatureOptions
{
	public int mMoneyPM = 0;
	public int mLevel;

	public List<BaseType> mTypes = new List<BaseType>();
}
