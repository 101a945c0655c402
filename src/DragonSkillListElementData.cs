/*
 * Pairs a fixed skill definition with a mutable Selected flag shared by rows and the carousel.
 */
using UnityEngine;

public class DragonSkillListElementData {

	readonly DLFSkillDefiition mDef;
    
	public DragonSkillListElementData(DLFSkillDefiition _skill) {
		mDef = _skill;
	}
    
	public bool Selected;
	public DLFSkillDefiition mSkillDef
	{
		get
		{
			return mDef;
		}
	}

}
