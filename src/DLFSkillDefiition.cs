/// <summary>
/// Plain data holder for one skill, with settable properties and no logic. The nested enums
/// TargetTypes, SpawnPointNames and ChangedState list fixed choices, and DLFChangedState records
/// one parameter change with its old and new values, an element coefficient and a critical flag.
/// </summary>
public class DLFSkillDefiition
{
	public DLFSkillDefiition()
	{
	}

	public string SkillName { get; set; }
	public string SkillDescription { get; set; }
	public int ElementType { get; set; }
	public int SkillId { get; set; }
	public int SkillLevel { get; set; }
	public int LevelRequired { get; set; }
	public int RareRequired { get; set; }
	public int Power { get; set; }
	public int RankId { get; set; }
	public int CoolDown { get; set; }
	public int CoolDownStart { get; set; }
	public string ActionPrefab { get; set; }
	public string IconId { get; set; }

	public enum TargetTypes
	{
		Self,
		Enemy
	}

	public enum SpawnPointNames
	{
		Head,
		Center,
		Bottom
	}

	public enum ChangedState
	{
		HP
	}

	public class DLFChangedState
	{
		public DLFChangedState()
		{ }

		public DLFSkillDefiition.ChangedState param_name { get; set; }

		public int old_value { get; set; }

		public int new_value { get; set; }

		public double element_coef { get; set; }

		public bool critical { get; set; }
	}
}
