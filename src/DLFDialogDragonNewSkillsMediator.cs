using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Garsatia.Core.Config;
using Garsatia.Gui;


[PlatformSpecificView(RunPlatform.All, typeof(DLFDialogDragonNewSkillsMediator), "DLFDialogDragonNewSkills")]
public class DLFDialogDragonNewSkillsMediator : ViewBase
{
	[SerializeField]
	private UIButton mButtonClose; 					// кнопка закрытия окна сообщения об выборе скилов
	[SerializeField]
	private UILabel mLabelGetSkills;				// локализованный лэйбл с текстом о выборе скилов
	[SerializeField]
	private Layout mSelectedSkillsLayout;		// лейаут, в котором будут лежать выбранные дракончиком скилы
	[SerializeField]
	private GameObject mNewSkillItemPrefab;			// префаб со скилом
	
	private DragonObjectModel	mDragon;				// модель дракона для которого произошло изменение


	// -------------------------------
	// ==== PRIVATE FIELDS ===========
	// -------------------------------
	private List<Behaviour>	mDisabledBehaviours = new List<Behaviour>();
	
	// -------------------------------
	// ==== UNITY FUNCTIONS ==========
	// -------------------------------
	private void Awake()
	{
		// отключаем показ до того момента, пока скилы не встанут на места
		gameObject.GetComponent<UIPanel>().alpha = 0;
		
		UIStretch[] stretches = GetComponentsInChildren<UIStretch>(true);
		foreach (var stretch in stretches)
		{
			CustomLogger.LogDebug("disable stretch", "layout");
			mDisabledBehaviours.Add(stretch);
			stretch.enabled = false;
		}
		
		UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>(true);
		foreach (var anchor in anchors)
		{
			CustomLogger.LogDebug("disable anchor", "layout");
			mDisabledBehaviours.Add(anchor);
			anchor.enabled = false;
		}
	}

	private string CLOSE_LOCALIZATION_KEY = "close";	

	// -------------------------------
	// ==== PUBLIC METHODS ===========
	// -------------------------------
	public void Init(DragonObjectModel _dragon)
	{
		mDragon = _dragon;
		
		mLabelGetSkills.text = string.Format(Locale.Instance.GetString("dlf_dragon_get_new_mortal_skills"), _dragon.Name);
		List<DLFSkillDefiition> selected_skills_def_list = new List<DLFSkillDefiition>();
		foreach (var skill_id in mDragon.SelectedSkills)
		{
			CustomLogger.LogInfo("Skill id = " + skill_id, "");
			// Skills are looked up by the id as a string, so an id with no definition throws here.
			selected_skills_def_list.Add(Locator.Def.DLFSkillsDefinition.Skills["" + skill_id]);
		}
		
		foreach (var skill_def in selected_skills_def_list)
		{
			// создаем игровой объект слота в лейаут для скилов
			GameObject slot_object = NGUITools.AddChild(mSelectedSkillsLayout.gameObject, mNewSkillItemPrefab);
			// получаем слот для настройки иконки, имени и тп скилла
			DLFNewSkillItemMediator slot = slot_object.GetComponent<DLFNewSkillItemMediator> ();
			slot.Init (skill_def, mDragon);
			// добавляем слот в лейаут
			mSelectedSkillsLayout.AddLast (slot_object.transform);
		}
		
		// The handler removes itself after the first reposition, so the disabled behaviours are
		// turned back on only once.
		mSelectedSkillsLayout.OnReposition += OnRewardLayoutReposition;
		mSelectedSkillsLayout.Reposition();

		// если дракону 5 уровень - меняем каунтдаун кнопку на кнопку публикации истории
		if (_dragon.Level == (int)DragonLevel.Mortal5)
		{
			mButtonClose.GetComponentInChildren<UILabel>().text = Locale.Instance.GetString (CLOSE_LOCALIZATION_KEY);
			Events.Map(mButtonClose.onClick, PublishStory);
		}
		else
		{
			Events.Map(mButtonClose.onClick, OnButtonCloseClick);
		}
	}
	
	private void OnRewardLayoutReposition()
	{
		mSelectedSkillsLayout.OnReposition -= OnRewardLayoutReposition;
		// while items of the layout is visible we shouldn't muck with the colliders,
		// since that will undo the scales that just got applied, so enable the rest now
		
		foreach (var behaviour in mDisabledBehaviours)
		{
			CustomLogger.LogDebug("enable Behaviour", "layout");
			behaviour.enabled = true;
			// An Update call is sent right away so anchors and stretches take effect in the same
			// frame the panel becomes visible.
			behaviour.SendMessage("Update");
		}

		gameObject.GetComponent<UIPanel>().alpha = 1;
	}
	
	private void OnButtonCloseClick()
	{
		Close ();
	}

	private void PublishStory()
    {
        // The story payload is the dragon type id and level, joined by a comma.
        PublishHelper.PublishStory(StreamReason.UPGRADE_DRAGON, mDragon.TypeId + "," + mDragon.Level, true);
        Close();
    }

	public override ViewType ViewType 
	{
		get { return ViewType.Dialog; }
	}
}
