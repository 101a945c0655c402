/// <summary>
/// Plain data holder for a super skill with settable properties and no logic; Effect takes one of
/// two ESuperSkillEffect values, numbered explicitly from 1.
/// </summary>
public class DLFSuperSkillDefinition
{
	public DLFSuperSkillDefinition()
	{
	}

	public string SkillName { get; set; }
	public string SkillDescription { get; set; }
	public int ElementType { get; set; }
	public ESuperSkillEffect Effect { get; set; }
	public int SkillId { get; set; }
	public string ActionPrefab { get; set; }
	public string IconId { get; set; }
	public int CostRealBalance { get; set; }
	public int CoolDown { get; set; }

	public enum ESuperSkillEffect
	{
		MY_CUR_DRAGON_ALL_HP_REGEN = 1,
		DOUBLE_DAMAGE_TO_ENEMY = 2
	}
}
