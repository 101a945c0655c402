using UnityEngine;

/// <summary>
/// One battle skill chosen for the dragon, on the dragon screen: the skill's icon, name, level
/// and elements, with its name as a hint.
/// </summary>
public class ScreenDragonSkillElement : MonoBehaviour
{
	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mNameLabel;

	[SerializeField]
	private UILabel mLevelLabel;

	[SerializeField]
	private CarouselElementList mElementListManager;

	public int SkillId { get; private set; }

	public void Init(int skillId, DragonObjectModel dragon)
	{
		SkillId = skillId;
		DLFSkillDefiition skill;
		if (!Locator.Def.DLFSkillsDefinition.Skills.TryGetValue(skillId.ToString(), out skill))
		{
			return;
		}
		string name = Locale.Instance.GetString(skill.SkillName);
		if (mNameLabel != null)
		{
			mNameLabel.text = name;
		}
		if (mLevelLabel != null)
		{
			mLevelLabel.text = skill.SkillLevel.ToString();
		}
		if (mElementListManager != null)
		{
			mElementListManager.SetElements(skill.ElementType, ElementIconType.DragonIcon);
		}
		mIcon.LoadTexture(skill.IconId, false);
		HintManager.Instance.BindHint(this, name);
	}
}
