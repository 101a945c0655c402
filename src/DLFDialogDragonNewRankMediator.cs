/*
 * Shows a dialog announcing a dragon's new rank, one dragon at a time, from a list shared by the
 * dialogs it spawns. Init takes the last dragon in the list, works out its rank from its victory
 * count, shows the bonus percent and name, and loads a preview with the dragon's armor. Closing
 * removes that dragon from the same list and, if any remain, opens a new dialog for the rest, so
 * the list drains dialog by dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Garsatia.Core.Config;
using Garsatia.Gui;


[PlatformSpecificView(RunPlatform.All, typeof(DLFDialogDragonNewRankMediator), "DLFDialogDragonNewRank")]
public class DLFDialogDragonNewRankMediator : ViewBase
{
	[SerializeField]
	private UIButton mButtonShare; 					// кнопка публикации истории об изменении ранга дракона
	[SerializeField]
	private UIButton mButtonClose; 					// кнопка закрытия окна сообщения о смене ранга
	[SerializeField]
	private UILabel mLabelDragonGetNewRank;			// локализованный лэйбл с текстом о новом ранге
	[SerializeField]
	private ComplexLocalizedLabel mLabelForcedValue;
	[SerializeField]
	private DragonRankLabel mDragonRank;					// лэйбл ранга, который отображается
	[SerializeField]
	private DragonPreviewMediator mDragonPreview;
	
	private DragonObjectModel	mDragon;				// модель дракона для которого произошло изменение
	private List<DragonObjectModel>  mOtherRankChangedDragonsList; // остальные драконы у которых произошли изменения 

	/// <summary>
	/// Shared by all instances; each Init adds its instance here.
	/// </summary>
	private static List<DLFDialogDragonNewRankMediator> dragonRankDialogs = new List<DLFDialogDragonNewRankMediator>();

	// -------------------------------
	// ==== UNITY FUNCTIONS ==========
	// -------------------------------
	private void Awake()
	{
		// Share and close run the same handler, so both advance to the next dragon.
		Events.Map(mButtonShare.onClick, OnButtonCloseClick);
		Events.Map(mButtonClose.onClick, OnButtonCloseClick);
	}

	// -------------------------------
	// ==== PUBLIC METHODS ===========
	// -------------------------------
	public void Init(List<DragonObjectModel> _dragons)
	{
		// закрываем окно, если список выживших драконов закончился
		if (_dragons.Count == 0)
		{
			// An empty list shows nothing and closes straight away.
			Close ();
			return;
		}

		mOtherRankChangedDragonsList = _dragons;
		// Dragons are shown from the end: for [A, B, C] the dialogs show C, then B, then A.
		mDragon = _dragons.Last();

		var dragonRang = DLFUtils.DLFUtility.CalcRang(mDragon.VictoryCount);
		int percent = 0;
		// The percent is the rank's power bonus coefficient times 100, rounded: 0.15 gives 15. A
		// rank missing from the table gives 0.
		if(Definitions.DragonRangsTableDefinition.DragonRangs.ContainsKey(dragonRang))
			percent = Mathf.RoundToInt(Definitions.DragonRangsTableDefinition.DragonRangs[dragonRang].power_bonus_coef * 100);
		mLabelForcedValue.Init(Locale.Instance.GetString("dlf_to_force_attack_and_health", percent));

		if (mDragonRank != null)
			mDragonRank.Setup(dragonRang);
		
		mLabelDragonGetNewRank.text = string.Format(Locale.Instance.GetString("dlf_dragon_get_new_rank"), mDragon.Name);

		DragonDefinition dragonDefinition	= mDragon.Definition;
		int? idArmor = mDragon.ArmorId;
		ArmorDefinition armorDefinition = null;
		if (idArmor != null)
		{
			// ArmorId points to a forge storage item, whose type id selects the armor definition;
			// a missing item throws.
			ForgeStorageItemModel itemModel = Locator.GlobalModel.ForgeStorage.Items[idArmor.Value];
			if (itemModel == null)
			{
				throw new Exception("Armor item " + idArmor + " missing!");
			}
			armorDefinition = Locator.GlobalModel.Definitions.Armors.GetArmor(itemModel.TypeId);
		}
		
		mDragonPreview.ClearPreview();
		mDragonPreview.SetDragon (dragonDefinition, armorDefinition, false);

		dragonRankDialogs.Add (this);
	}


	/// <summary>
	/// Does nothing if the object has no Creature; otherwise sets its growth and evolves it when
	/// asked.
	/// </summary>
	private void InitDragonPreview (GameObject _preview, float _grow, bool _shouldEvolve)
	{
		Creature creature = _preview.GetComponent<Creature>();
		if (creature == null)
		{
			return;
		}

		creature.Grow = _grow;
		
		if (_shouldEvolve)
		{
			creature.Evolve();
		}
	}

	private void SetDialogVisible (GameObject dialog, bool visible)
	{
		NGUITools.SetActive(dialog, visible);
	}
	
	private void OnButtonCloseClick()
	{
		// The list is the one passed to Init, so this removal also shrinks the list handed to the
		// next dialog.
		mOtherRankChangedDragonsList.Remove (mDragon);
		mDragonPreview.ClearPreview();

		// если уже дракончики остались - то снова вызываем это окно
		if(mOtherRankChangedDragonsList.Count > 0)
		{
			GuiManager.I.ShowDialog<DLFDialogDragonNewRankMediator>(null, null, ShowMethod.AddFront).Init (mOtherRankChangedDragonsList);
		}
		Close ();

	}



	public override ViewType ViewType 
	{
		get { return ViewType.Dialog; }
	}
}
