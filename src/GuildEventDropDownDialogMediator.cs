/*
 * A drop-down dialog with one button, which raises OnSelect for its subscribers and then closes
 * the dialog. Its view model carries an event id that callers set.
 */
using System;
using System.Linq;
using Guilds.Models;
using Guilds.SharedLogic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(GuildEventDropDownDialogMediator), "GuildEventDropDownDialog")]
public class GuildEventDropDownDialogMediator : DropDownDialogMediatorBase<GuildEventDropDownVM>
{
	[SerializeField] protected UIButton ShowButton;

	public event Action OnSelect;

	public void Awake()
	{
		Events.Map(ShowButton.onClick, delegate
		{
			// Subscribers run before Close, and the dialog closes even when nobody has subscribed.
			if (OnSelect != null)
			{
				OnSelect();
			}
			Close();
		});
	}
}

public class GuildEventDropDownVM : DropDownDialogViewModel
{
	public GuildEventDropDownVM(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	public int EventId { get; set; }
}
