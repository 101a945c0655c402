/*
 * Shows a waiting dialog whose label rotates through three localized messages, one each second,
 * and closes itself when the view model reports NeedClose. The label is filled once at creation,
 * so text shows before the first timer tick.
 */
using Garsatia.Gui;
using Garsatia.Core.Config;
using System;
using System.Linq.Expressions;
using Assets.Scripts.Gui.CrossPromo;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogPurchaseWaitMediator), ViewName.DialogPurchaseWait)]

public class DialogPurchaseWaitMediator : ViewBaseForViewModel<DialogPurchaseWaitViewModel> {
	[SerializeField]
	private UILabel mLabel;
	private int _index;
	private readonly string[] _textKeys = {
		"purchase_wait_1", "purchase_wait_2", "purchase_wait_3"
	};

	/// <summary>
	/// Write-only bridge for the binding: assigning true closes the dialog, and false is ignored.
	/// </summary>
	private bool NeedClose {
		get {
			return ViewModel.NeedClose;
		}
		set {
			if (value)
				Close();
		}
	}

	public override void OnCreate()
	{
		Use<ITimersService>().Subscribe(1000d, UpdateLabel, false);
		UpdateLabel();
	}

	protected override void PrepareBindings() {
		Bind(() => NeedClose, (DialogPurchaseWaitViewModel vm) => vm.NeedClose);
	}

	public override ViewType ViewType {
		get { return ViewType.Dialog; }
	}

	private void UpdateLabel()
	{
		// Reads the current key, then advances and wraps the index; from 2 it reads the third key,
		// moves to 3, and 3 % 3 resets it to 0.
		mLabel.text = Locale.Instance.GetString(_textKeys[_index++]);
		_index %= _textKeys.Length;
	}

}
