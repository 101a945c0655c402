/*
 * Exposes the game state service's battle-scene window setting to the view. It reads and writes
 * through the service on every access, so it keeps no copy of its own.
 */
using UnityEngine;


using Garsatia;
using Garsatia.Core;
using Garsatia.Gui;

namespace Assets.Scripts.Gui.Elements
{
	public class EventPreviewElementViewModel : ViewModelBase
	{
		public EventPreviewElementViewModel(IServiceContainer container, IViewModelFactory factory)
			: base(container, factory) {}

		public EventOnBattleSceneStart OpenBattleSceneWindowType
		{
			get
			{
				return Use<IGameStateService>().OpenBattleSceneWindowType;
			}
			set
			{
				Use<IGameStateService>().OpenBattleSceneWindowType = value;
			}
		}
	}
}
