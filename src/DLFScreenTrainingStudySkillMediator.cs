/*
 * Shows the outcome of a dragon learning a skill in the training center. It displays the dragon's
 * name, the learned skill item, either the change against the replaced skill or the new skill's
 * raw damage, and a 3D preview of the dragon. OnCreate maps the close and share buttons to closing
 * the screen. Init fills everything from the dragon id and the two skill ids, returning before
 * touching any widget when no definition has the learned skill id. The preview loads through a
 * callback that applies the dragon's level-based growth and evolution, and OnDispose releases the
 * loader.
 */
using System.Linq;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificViewAttribute(Garsatia.Core.Config.RunPlatform.All, typeof(DLFScreenTrainingStudySkillMediator), "DLFScreenTrainingStudySkill")]
public class DLFScreenTrainingStudySkillMediator : ViewBase {

	#region Fields

	[SerializeField] private UIButton mCrossCloseButton;

	[SerializeField] private UIButton mShareButton;
	[SerializeField] private UILabel mSkillDamageInfo;
	[SerializeField] private UILabel mSkillAddDamageValue;
	[SerializeField] private UISprite mSkillDamageBackground;

	[SerializeField] private UILabel mDragonName;
	[SerializeField] private PreviewLoader mDragonPreviewLoader;

	[SerializeField] private UILabel mNoChangeSkill;

	[SerializeField] private GameObject mSkillDamagePanel;
	[SerializeField] private UILabel mDamageInfoLabel;
	[SerializeField] private UILabel mDamageInfoValueLabel;

	[SerializeField] private DLFSkillItemMediator mLearnedItem;

	#endregion

	#region ViewBase impelementation

	public override ViewType ViewType {
		get { return ViewType.Screen; }
	}

	#endregion

	#region DLFScreen impelementation

	public override void OnCreate() {
		Events.Map(mCrossCloseButton.onClick, Close);

		Events.Map(mShareButton.onClick, OnShareButtonClick);
	}

	private DLFSkillDefiition mSkillDefinition;

	public void Init(int _targetDragonId, int _learnedSkillId, int _replacedSkillId) {
		// The dragon is found by ItemId among the battle dragons in the models pool.
		var dragon = DataCenter.ModelsPool.BattleDragons.FirstOrDefault(x => x.ItemId == _targetDragonId);

		mSkillDefinition = Locator.Def.DLFSkillsDefinition.Skills.Values.FirstOrDefault(skill => skill.SkillId == _learnedSkillId);

		if (mSkillDefinition == null) {
			return;
		}

		mDragonName.text = dragon.Name + " " + Locale.Instance.GetString("dlf_skill_learned_desctiption");

		((mLearnedItem as DLFTrainingCenterSkillItem)).SetSkillElementPanelActive(true);
		DragonCombatSkillsHelper.FillSkillItem(_learnedSkillId, mLearnedItem, true);

		SetSkillImprovement(dragon, _replacedSkillId, _learnedSkillId);

		var dragonDef = dragon.Definition;
		// Growth and evolution state are read before loading so the load callback applies the
		// values from the moment Init ran.
		float grow = DragonObjectView.LevelToGrow(dragon.Level);
		string previewId = DragonObjectView.GetPreviewId(dragonDef, true);

		mDragonPreviewLoader.Load(previewId, dragonDef, true, 
			_go => {
				InitDragonPreview(_go, grow, dragon.EvolutionCounter > 0);

			}, 
			false, 
			DragonPreview.QuadType.OTHER, 
			false, 
			Constants.PreviewBattleBackgroundColor);

		FxSoundManager.Instance.SoundManager.Play("dragon_new_rank");
	}


	/// <summary>
	/// Does nothing when the loaded object has no Creature component; otherwise it sets growth and
	/// evolves the creature when the dragon has evolved at least once.
	/// </summary>
	private void InitDragonPreview(GameObject _preview, float _grow, bool _shouldEvolve) {
		var creature = _preview.GetComponent<Creature>();

		if (creature == null)
			return;

		creature.Grow = _grow;

		if (_shouldEvolve)
			creature.Evolve();
	}



	/// <summary>
	/// A replaced id of -1 means no skill was replaced, so the absolute damage of the learned skill
	/// is shown. Otherwise the difference against the replaced skill is shown as a percent, e.g. 15
	/// becomes "15%". A difference of exactly 0 shows the no-change label instead.
	/// </summary>
	private void SetSkillImprovement(DragonObjectModel _dragonModel, int mReplaceSkillId, int mLearnSkillId) {
		if (mReplaceSkillId != -1) {
			mSkillDamagePanel.SetActive(false);
			var damageDiff = DragonCombatSkillsHelper.CalculateSkillsImprovement(_dragonModel, mReplaceSkillId, mLearnSkillId);

			if (damageDiff != 0) {
				mNoChangeSkill.gameObject.SetActive(false);

				mSkillAddDamageValue.text = damageDiff + "%";

				mSkillDamageInfo.gameObject.SetActive(true);
				mSkillAddDamageValue.gameObject.SetActive(true);
				mSkillDamageBackground.gameObject.SetActive(true);
			}
			else {
				mNoChangeSkill.gameObject.SetActive(true);

				mSkillDamageInfo.gameObject.SetActive(false);
				mSkillAddDamageValue.gameObject.SetActive(false);
				mSkillDamageBackground.gameObject.SetActive(false);
			}


		}
		else {
			mSkillDamagePanel.SetActive(true);

			mDamageInfoLabel.text = Locale.Instance.GetString("dlf_damage_caption");

			// The damage is truncated to long before formatting.
			var damage = (long)DragonCombatSkillsHelper.CalculateSkillDamage(_dragonModel, mLearnSkillId);
			mDamageInfoValueLabel.text = ToolHelper.StringifyValue(damage);
		}
	}


	#endregion

	private void OnShareButtonClick() {
		this.Close();
	}

	protected override void OnDispose() {
		// The preview loader is released before the base disposal runs.
		mDragonPreviewLoader.Uninit();

		base.OnDispose();
	}
}
