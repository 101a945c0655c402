using UnityEngine;
using Garsatia.Core.Config;
using Garsatia.Gui;


// класс слота со скилом для настройки команды дракона
public class DLFNewSkillItemMediator : MonoBehaviour
{
	// компоненты для обращения из инспектора
	[SerializeField]
	private UILabel 			mSkillName;			// лейбл с именем скила
	[SerializeField]
	private TextureLoaderMediator mSkillIcon;		// иконка скила

	private DragonObjectModel 	mDragon = null;		// модель дракона для которого показываем окно с инфой о скиле
	private DLFSkillDefiition 	mSkillDef = null;	// дефиниция скилла, для которого показывать окно

	// ================================================
	// ===================== PUBLIC FUNCTIONS =========
	// ================================================
	public void Init(DLFSkillDefiition _skill_def, DragonObjectModel _dragon)
	{
		// Init must run before OnClick, which passes both stored fields to the info dialog.
		mSkillDef = _skill_def;
		mDragon = _dragon;

		mSkillIcon.LoadTexture(mSkillDef.IconId, false);
		
		mSkillName.text = Locale.Instance.GetString(mSkillDef.SkillName);
	}

	// публичный метод вызова диалогового окна с информацией о скилле
	public void OnClick()
	{
		DLFScreenSkillInfoMediator skillinfo_mediator = GuiManager.I.ShowDialog<DLFScreenSkillInfoMediator>(null, null, ShowMethod.AddFront);
		skillinfo_mediator.Init(mSkillDef, mDragon);
	}
}
