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
	/// Base for an event action; each subclass decides what Execute does with the quest hint action
	/// it is passed.
	/// </summary>
	public abstract class EventItem
	{
		public abstract void Execute(IQuestHintAction questHintAction);
	}
}
