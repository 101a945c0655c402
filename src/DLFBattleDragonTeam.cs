/*
 * Shows one side of a battle, player or enemy, as a row of dragon slots filled from a team list,
 * and passes presses on its configure and random buttons back to the owner together with that side
 * flag. Init sets the caption, fills the slots, stores both callbacks and only then hooks up the
 * buttons, so presses reach the owner only after Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Garsatia.Gui;
using Garsatia.Core.Config;

public class DLFBattleDragonTeam : MonoBehaviour
{
	// компоненты для обращения из инспектора юнити
	[SerializeField]
	private	List<DLFDragonsConfigDragonSlot> mSelectedDragonsSlot = new List<DLFDragonsConfigDragonSlot> ();  // массив выбранных слотов
	[SerializeField]
	private	List<GameObject> mDefaultDragonsSlot = new List<GameObject> ();  // массив заглушек слотов
	[SerializeField]
	private UILabel mLableCapture;
	[SerializeField]
	private UIButton mTeamConfigButton;
	[SerializeField]
	private UIButton mTeamConfigRandomButton;

	bool is_player = false;

	private Action<bool>	onTeamConfigClick;
	private Action<bool>	onTeamRandomClick;

	// ----------------------------------------
	// ===== PUBLIC METHODS ===================
	// ----------------------------------------
	public void Init(bool _is_player, List<DLFBattleDragonModel> _team, Action<bool> _onTeamConfigClick, Action<bool> _onTeamRandomClick)
	{
		is_player = _is_player;
		if (is_player)
		{
			mLableCapture.text = "PLAYER TEAM";
		}
		else
		{
			mLableCapture.text = "ENEMY TEAM";
		}

		FillTeamList(_team);

		// функции отрабатывающие клик на кнопках конфигов 
		onTeamConfigClick 	= _onTeamConfigClick;
		onTeamRandomClick	= _onTeamRandomClick;

		EventDelegate.Add(mTeamConfigButton.onClick, OnPressTeamConfigButton);
		EventDelegate.Add(mTeamConfigRandomButton.onClick, OnPressRandomButton);
	}

	/// <summary>
	/// Slot i takes team entry i, so a 2-dragon team fills slots 0 and 1 and clears the rest; a
	/// null or empty team clears every slot. mDefaultDragonsSlot is read with the same index and
	/// needs an entry for each filled slot.
	/// </summary>
	private void FillTeamList(List<DLFBattleDragonModel> _team)
	{
		for (int i = 0; i < mSelectedDragonsSlot.Count; i++)
		{
			mSelectedDragonsSlot[i].Setup();

			if (null != _team && _team.Count > i)
			{
				// для нужных слотов добавляем данные
				DLFBattleDragonModel model = _team[i];
				var data = new DLFDragonsConfigDragonSlot.ConfiguredDragon();
				data.DragonDef = model.mDragonDef;
				data.Level = model.level;
				data.Name  = model.Dragonname;
				data.Rang  = model.rang;
				data.MaxHP = model.max_hp;
				// A dragon without armor gets null; otherwise the armor definition is found by its
				// type id.
				data.Armor = model.armor != null ? Locator.GlobalModel.Definitions.Armors.GetArmor(model.armor.type_id) : null;

				// Only filled slots hide their placeholder.
				NGUITools.SetActive(mDefaultDragonsSlot[i].gameObject, false);
				mSelectedDragonsSlot[i].mDragon = data;
			} 
			else
			{
				// остальные слоты устанавливаем в нулл
				mSelectedDragonsSlot[i].mDragon = null;
			}

		}
	}


	private void OnPressTeamConfigButton()
	{
		onTeamConfigClick(is_player);
	}

	private void  OnPressRandomButton()
	{
		onTeamRandomClick(is_player);
	}
}
