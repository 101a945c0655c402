using UnityEngine;

using SmartFoxClientAPI.Data;

using Garsatia;
using Garsatia.Attributes;
using Garsatia.Components;
using Garsatia.Config;
using Garsatia.Core;
using Garsatia.Gui;
using Garsatia.Gui.Components;
using Garsatia.Gui.Dialogs;
using Garsatia.Gui.ViewModels;
using Garsatia.Gui.Views.News;
using Garsatia.Models;
using Garsatia.Networking;
using Garsatia.Networking.Requests;
using Garsatia.Networking.Requests.Exchange;
using Garsatia.Networking.Responses;
using Garsatia.Services;
using Garsatia.Services.Auth;
using Garsatia.Services.Battle;
using Garsatia.Services.Sound;
using Garsatia.Utils.Extentions;
using Garsatia.Utils.Mathematics;

namespace Assets.Scripts.Gui.Elements
{
	/// <summary>
	/// Exposes the game-state service's battle-scene window type so a preview element can read it
	/// and choose which window opens on battle start; no value is stored here.
	/// </summary>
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
