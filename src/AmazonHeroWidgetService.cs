/*
 * Builds a JSON-like array of five player stats (real balance, game balance, food, level and
 * energy) and passes it to the current Android activity's getAndUpdateBaselineWidget method to
 * refresh a widget. ClearWidget calls the same activity method to clear it. Both methods reach the
 * activity through the Unity player class's static currentActivity field. SetWidget reads every
 * value from Locator.Player and every label from Locale.Instance, so both must be ready before it
 * is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmazonHeroWidgetService
{
	public static void SetWidget(Dictionary<string, string> _widgetInfo)
	{
		string heroWidgetJson = "[";
		// Without a player there is nothing to show, so the method returns before it touches the
		// activity.
		if (Locator.Player == null)
		{
			return;
		}
		// Each of the five entries has a localized label with the value formatted into it, the raw
		// value again under time, and an icon path.
		heroWidgetJson += "{name:'" + string.Format(Locale.Instance.GetString("dlf_tournament_reward_real_hint_web"), Locator.Player.RealBalance) + "',";
		heroWidgetJson = heroWidgetJson + "time:'" + Locator.Player.RealBalance + "',";
		heroWidgetJson += "icon:'http://static.example/cdn/magic_zoo/assets/android/donate.1.png'},";
		heroWidgetJson += "{name:'" + string.Format(Locale.Instance.GetString("dlf_tournament_reward_gold_hint_web"), Locator.Player.GameBalance) + "',";
		heroWidgetJson = heroWidgetJson + "time:'" + Locator.Player.GameBalance + "',";
		heroWidgetJson += "icon:'http://static.example/cdn/magic_zoo/assets/android/money.1.png'},";
		heroWidgetJson += "{name:'" + string.Format(Locale.Instance.GetString("dlf_tournament_reward_food_hint_web"), Locator.Player.Food) + "',";
		heroWidgetJson = heroWidgetJson + "time:'" + Locator.Player.Food + "',";
		heroWidgetJson += "icon:'http://static.example/cdn/magic_zoo/assets/android/food.1.png'},";
		// The level entry builds its label by concatenation, "label: level", instead of with a
		// format string.
		heroWidgetJson = heroWidgetJson + "{name:'" + Locale.Instance.GetString("level_up_level_lable") + ": " + Locator.Player.Level + "',";
		heroWidgetJson = heroWidgetJson + "time:'" + Locator.Player.Level + "',";
		heroWidgetJson += "icon:'http://static.example/cdn/magic_zoo/assets/android/level.1.png'},";
		heroWidgetJson += "{name:'" + string.Format(Locale.Instance.GetString("dlf_tournament_reward_energy_hint_web"), Locator.Player.EnergyModel.Energy) + "',";
		heroWidgetJson = heroWidgetJson + "time:'" + Locator.Player.EnergyModel.Energy + "',";
		// Only the last entry has no trailing comma, so the array closes directly after it.
		heroWidgetJson += "icon:'http://static.example/cdn/magic_zoo/assets/android/fight.1.png'}";
		heroWidgetJson += "]";
		Debug.LogWarning("FILL HERO");
		Debug.LogWarning(heroWidgetJson);
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// If no activity is current, the method returns and the widget keeps its previous
				// content.
				if (activity == null)
				{
					return;
				}
				// The boolean false selects the update path, and the second argument carries the
				// built array.
				activity.Call("getAndUpdateBaselineWidget", false, heroWidgetJson);
				activity.Dispose();
			}
		}
	}

	public static void ClearWidget()
	{
		Debug.LogWarning("Clear widget");
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Passing true with an empty payload asks the activity to clear the widget instead
				// of updating it.
				activity.Call("getAndUpdateBaselineWidget", true, string.Empty);
				activity.Dispose();
			}
		}
	}
}
