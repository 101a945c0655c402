using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.Dialog;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Guilds.Models.Messages;
using uGUI.Carousel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guild chat screen (uGUI): chat and incoming tabs, the message list, and an input with a
/// send button; its help button opens the guild help request. Each message is shown by the view its type names in [TypeMap], created under the
/// list and handed the message as its Data.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(ScreenGuildChatUguiView), "ScreenGuildChat"), MediatorUgui]
public class ScreenGuildChatUguiView : ViewBaseForViewModel<ScreenGuildChatViewModel>
{
	public Button btnClose;
	public Toggle btnChatTab;
	public Toggle btnIncomingTab;
	public Button btnSend;
	public Button btnHelpRequest;

	[SerializeField] private InputField input;
	[SerializeField] private Transform messagesRoot;
	[SerializeField] private GameObject disconnectedMark;

	private readonly List<ViewBase> _items = new List<ViewBase>();

	public override ViewType ViewType
	{
		get { return global::ViewType.Screen; }
	}

	public void Awake()
	{
		btnClose.onClick.AddListener(Close);
		btnSend.onClick.AddListener(OnSend);
		// Asking the guild for help: the items the player may ask for.
		btnHelpRequest.onClick.AddListener(() => Use<IGuiManager>().CreateView<DorraLin.GarsaTia.Guild.HelpRequest.HelpRequestMediator>());
		btnChatTab.onValueChanged.AddListener(on => { if (on) ViewModel.IsIncomingTab = false; });
		btnIncomingTab.onValueChanged.AddListener(on => { if (on) ViewModel.IsIncomingTab = true; });
	}

	public List<Message> Messages
	{
		get { return _items.OfType<IReinitable>().Select(i => i.Data).OfType<Message>().ToList(); }
		set { ShowMessages(value ?? new List<Message>()); }
	}

	public bool IsConnected
	{
		get { return !disconnectedMark.activeSelf; }
		set { disconnectedMark.SetActive(!value); }
	}

	public bool CanSend
	{
		get { return btnSend.interactable; }
		set { btnSend.interactable = value; }
	}

	protected override void PrepareBindings()
	{
		base.PrepareBindings();
		Bind(() => Messages, vm => vm.Messages);
		Bind(() => IsConnected, vm => vm.IsConnected);
		Bind(() => CanSend, vm => vm.CanSend);
	}

	private void OnSend()
	{
		ViewModel.Send(input.text);
		input.text = string.Empty;
	}

	private void ShowMessages(List<Message> messages)
	{
		foreach (ViewBase item in _items)
		{
			if (item != null)
			{
				Destroy(item.gameObject);
			}
		}
		_items.Clear();
		foreach (Message message in messages)
		{
			TypeMapAttribute map = (TypeMapAttribute)Attribute.GetCustomAttribute(message.GetType(), typeof(TypeMapAttribute));
			if (map == null)
			{
				continue;
			}
			ViewBase item = Use<IGuiManager>().CreateView(map.Type, messagesRoot.gameObject);
			IReinitable cell = item as IReinitable;
			if (cell != null)
			{
				cell.Data = message;
			}
			_items.Add(item);
		}
	}
}
