/*
 * Builds a multi-line text report of game and service state for debug logs. Each entry pairs a
 * label with a getter that AddInfo runs later, giving one "label: value" line. A getter that
 * throws yields a placeholder, so one unavailable value does not stop the report. The tournament,
 * map-ownership and scenes-state entries are added only when the container reports their services,
 * and the report ends with D's UI listing.
 */
using System;
using System.Text;
using Guilds.Parsing;
using UnityEngine;

namespace DebugLogs
{
	public class CommonDebugInfo
	{
		public static string GetCommonDebugInfo(IServiceContainer container)
		{
			var sb = new StringBuilder();
			
			AddInfo(sb, "Locator.Updater.CurrentScene", () => Locator.Updater.CurrentScene);
			AddInfo(sb, "Locator.Updater.PreviousScene", () => Locator.Updater.PreviousScene);
			AddInfo(sb, "Locator.InCombat", () => Locator.InCombat);
			
			AddInfo(sb, "SocialManager.Instance.MapState", () => SocialManager.Instance.MapState);
			AddInfo(sb, "SocialManager.Instance.MapOwnerId", () => SocialManager.Instance.MapOwnerId);
			// The container lookup sits inside the lambda, so a failing Use call is caught by
			// AddInfo like any other getter failure.
			AddInfo(sb, "Container.Use<IConfig>().UserHybridId", () => container.Use<IConfig>().UserHybridId);

			if (container.IsRegistred<IDataCenter>())
			{
				AddInfo(sb, "Locator.Player.Tournament.IsActive", () => container.Use<IDataCenter>().PlayerModel.Tournament.IsActive);
			}

			// This condition runs outside AddInfo's try/catch, so anything it throws leaves
			// GetCommonDebugInfo.
			if (container.IsRegistred<IScenesController>() && container.Use<ISharedController>().IsInitialized)
			{
				AddInfo(sb, "SharedLogicQuery.Map.IsCurrentLocationMine", () => container.Use<ISharedLogicQuery>().Map.IsCurrentLocationMine());
			}

			if (container.IsRegistred<IScenesController>())
			{
				AddInfo(sb, "ScenesController.Instance.State", () => container.Use<IScenesController>().State);
			}

			AddInfo(sb, "Current Ui:", () => D.GetUi());

			return sb.ToString();
		}

		private static void AddInfo(StringBuilder sb, string hint, Func<object> getter)
		{
			String data;

			try
			{
				// A getter that returns null makes ToString throw, and the catch turns that into
				// the placeholder text.
				data = getter().ToString();
			}
			catch
			{
				data = "Can't get value";
			}

			sb.AppendLine(string.Format("{0}: {1}", hint, data));
		}
	}
}
