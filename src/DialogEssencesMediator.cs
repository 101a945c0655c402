using System;
using System.Collections.Generic;
using Garsatia.Core;
using Garsatia.Gui;
using UnityEngine;
using Object = UnityEngine.Object;
using Assets.Scripts.GameData.ViewModels;

[PlatformSpecificView(Config.RunPlatform.All,typeof(DialogEssencesMediator),"DialogEssences")]
public class DialogEssencesMediator : ViewBaseForViewModel<DialogEssencesViewModel>
{
	#region Composition

	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UILabel _descriptionLabel;
	
	[SerializeField]
	private Layout _contentLayout;

	[SerializeField]
	private EssenceLayout _essencesLayout;

	[SerializeField]
	private GameObject _essenceElementPrefab;

	[SerializeField]
	private List<GameObject> _elementsToUpdate;

	#endregion

	#region Public properties

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	#endregion
	
	#region Public methods

	public void InitWithMagicLab(MagicLabMapObjectModel magicLab, string description)
	{
		// The title is always the exchange result text here; only the description comes from the
		// caller.
		ViewModel.InitWithMagicLab(magicLab);
		var title = Locale.Instance.GetString("exchange_result_title");
		InitView(title, description);
	}

	public void Init(GameCurrency resources, string title, string description,
	                 Action onCollect, Action onSell)
	{
		ViewModel.Init(resources, onCollect, onSell);
		InitView(title, description);
	}

	public void CompleteAction(bool sellEssences)
	{
		if (sellEssences)
			SellEssences();
		else
			CollectEssences();
	}

	public void CollectButtonHandler()
	{
		// The view model reports whether to sell (true) or collect (false); the dialog is closed
		// either way afterwards.
		ViewModel.HandleCollectEssences(b =>
		                                {
			CompleteAction(b);
			// Runs after CompleteAction, which already calls Close, so Close can be reached twice
			// in this path.
			CancelEssencesCollection();
		});
	}

	#endregion

	#region Private methods

	private void CollectEssences()
	{
		ViewModel.CollectEssences();
		Close();
	}

	private void SellEssences()
	{
		ViewModel.SellEssences();
		Close();
	}

	private void InitView(string title, string description)
	{
		_titleLabel.text = title;
		_descriptionLabel.text = description;

		CreateEssencesElements();

		// The essence layout is sized first so the outer content layout measures its final size.
		_essencesLayout.Reposition();
		// Subscribed before Reposition so the first layout pass already notifies the listed
		// elements; removed again in OnDispose.
		_contentLayout.OnReposition += OnContentReposition;
		_contentLayout.Reposition();
	}

	private void OnContentReposition()
	{
		foreach (var element in _elementsToUpdate)
			if (element.activeInHierarchy)
				element.SendMessage("Update");
	}

	private void CreateEssencesElements()
	{
		foreach (var res in ViewModel.ResourcesViewData)
			CreateEssenceElement(res.EssenceIconId, res.EssenceName, res.Amount);
	}

	private void CreateEssenceElement(string essenceIconId, string essenceName, int amount)
	{
		CostWidget essenceWidget =
			NGUITools.AddChild(_essencesLayout.gameObject, _essenceElementPrefab).GetComponent<CostWidget>();
		// The prefab may be stored inactive, so each new copy is enabled explicitly.
		NGUITools.SetActive(essenceWidget.gameObject, true);
		essenceWidget.SetCost(amount, false);
		essenceWidget.SetIcon(essenceIconId);
		// The essence name is captured per widget so each click opens info for its own essence.
		essenceWidget.onResourceClick += _data =>
		                                 {
			GuiManager.I.ShowDialog<DialogEssencesInfoMediator>(null, null, ShowMethod.AddFront, null)
				.Init(essenceName);
		};
	}

	private void CancelEssencesCollection()
	{
		// When opened from the magic lab screen, leaving also returns to the main screen.
		if (GuiManager.I.Screen.Current is ScreenMagicLabMediator)
			GuiManager.I.Screen.ShowMainScreen();
		Close();
	}

	protected override void OnDispose()
	{
		// Unsubscribing keeps the layout, which may outlive this dialog, from calling back into a
		// disposed view.
		_contentLayout.OnReposition -= OnContentReposition;
		ViewModel.Dispose();
		base.OnDispose();
	}
	#endregion
}
