using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace DLFUtils
{
	/// <summary>
	/// Helpers of the battle (DLF) code: dragon battle ranks from victory counts, battle dragon ids,
	/// roman numerals, object parenting and layers, elemental essence costs and the tournament
	/// dialogs.
	/// </summary>
	public static class DLFUtility
	{
		[Flags]
		public enum EResetTransformFlags
		{
			NONE = 0,
			LOCAL_POSITION = 1 << 0,
			LOCAL_ROTATION = 1 << 1,
			LOCAL_SCALE = 1 << 2
		}

		/// <summary>
		/// Ranks by number, from the rank table; rank 0 means no rank.
		/// </summary>
		private static Dictionary<int, DLFDragonRanksDefinition> Rangs
		{
			get
			{
				var table = Definitions.DragonRangsTableDefinition;
				return table != null ? table.DragonRangs : new Dictionary<int, DLFDragonRanksDefinition>();
			}
		}

		/// <summary>
		/// The highest rank whose required victories the count reaches, with its definition.
		/// </summary>
		public static KeyValuePair<int, DLFDragonRanksDefinition> BattleRangForVictoryCount(int victoryCount)
		{
			var result = new KeyValuePair<int, DLFDragonRanksDefinition>(0, null);
			foreach (var rang in Rangs.OrderBy(x => x.Key))
			{
				if (rang.Value.required_victories <= victoryCount)
				{
					result = rang;
				}
			}
			return result;
		}

		public static int CalcRang(int victoryCount)
		{
			return BattleRangForVictoryCount(victoryCount).Key;
		}

		public static DLFDragonRanksDefinition GetRangDef(int victoryCount)
		{
			return BattleRangForVictoryCount(victoryCount).Value;
		}

		/// <summary>
		/// Victories won since the current rank was reached.
		/// </summary>
		public static int CalcWinsInRang(int victoryCount)
		{
			var current = GetRangDef(victoryCount);
			return victoryCount - (current != null ? current.required_victories : 0);
		}

		/// <summary>
		/// Victories the current rank spans up to the next one; 0 at the top rank.
		/// </summary>
		public static int CalcWinsToNextRang(int victoryCount)
		{
			var current = BattleRangForVictoryCount(victoryCount);
			DLFDragonRanksDefinition next;
			if (!Rangs.TryGetValue(current.Key + 1, out next))
			{
				return 0;
			}
			return next.required_victories - (current.Value != null ? current.Value.required_victories : 0);
		}

		/// <summary>
		/// A battle dragon id is "&lt;owner social id&gt;$&lt;dragon item id&gt;".
		/// </summary>
		public static string[] SplitDrgonBattleId(string battleId)
		{
			return battleId.Split('$');
		}

		public static string ToRoman(int number)
		{
			if (number <= 0)
			{
				return number.ToString();
			}
			int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
			string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
			var result = new StringBuilder();
			for (int i = 0; i < values.Length; i++)
			{
				while (number >= values[i])
				{
					result.Append(numerals[i]);
					number -= values[i];
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Puts child under parent and resets the chosen local values.
		/// </summary>
		public static void SetGOParent(Transform parent, Transform child, EResetTransformFlags flags)
		{
			child.parent = parent;
			if ((flags & EResetTransformFlags.LOCAL_POSITION) != 0)
			{
				child.localPosition = Vector3.zero;
			}
			if ((flags & EResetTransformFlags.LOCAL_ROTATION) != 0)
			{
				child.localRotation = Quaternion.identity;
			}
			if ((flags & EResetTransformFlags.LOCAL_SCALE) != 0)
			{
				child.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// Sets the layer of the object and of everything under it.
		/// </summary>
		public static void SetGOLayer(Transform root, int layer)
		{
			root.gameObject.layer = layer;
			foreach (Transform child in root)
			{
				SetGOLayer(child, layer);
			}
		}

		/// <summary>
		/// The given amount of each essence whose elements share a bit with the dragon's elements.
		/// </summary>
		public static GameCurrency calculateElementalEssences(IDataCenter dataCenter, int elements, int count)
		{
			var result = new GameCurrency();
			if (count <= 0)
			{
				return result;
			}
			foreach (var essence in dataCenter.Definitions.Resources.EnumerateEssences())
			{
				if ((essence.Elements & elements) != 0)
				{
					result.Set(essence.TypeId, count);
				}
			}
			return result;
		}

		public static void CloseAllTournamentDialogs()
		{
			CloseDialog<DLFDialogTournamentRewardsInfoMediator>();
			CloseDialog<DLFDialogTournamentRewardsMediator>();
			CloseDialog<DLFDialogTournamentMediator>();
		}

		/// <summary>
		/// Tells the player the tournament results are being calculated.
		/// </summary>
		public static DialogYesNoMediator ShowTournamentCalculatingDialog()
		{
			var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(null, null, ShowMethod.AddFront);
			dialog.InitOK(Locale.Instance.GetString("dlf_dialog_tournament_caption"), Locale.Instance.GetString("dlf_tournament_calculating"), "close", false);
			return dialog;
		}

		private static void CloseDialog<T>() where T : ViewBase
		{
			var dialog = GuiManager.I.Dialog.Find<T>();
			if (dialog != null)
			{
				GuiManager.I.Dialog.CloseDialog(dialog);
			}
		}
	}
}
