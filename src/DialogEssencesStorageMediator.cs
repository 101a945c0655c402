using System.Collections.Generic;
using Garsatia.Core;
using Garsatia.Gui;
using Coroutine = System.Collections.IEnumerator;

using UnityEngine;
using System;
using Assets.Scripts.GameData.ViewModels;

[PlatformSpecificView(Config.RunPlatform.Develop | Config.RunPlatform.Android | Config.RunPlatform.iOS | Config.RunPlatform.Amazon | Config.RunPlatform.Wp,
                      typeof(DialogEssencesStorageMediator),
                      "DialogEssencesStorage")]
public class DialogEssencesStorageMediator : DialogEssencesStorageMediatorBase
{	
	[SerializeField]
	private ClippedProgressbar mProgressBar;

	protected override void AddHandlers(EssenceItemMediator essenceItem)
	{
		essenceItem.OnClicked += SellEssenceClickHandler;
	}

	protected override void UpdateStatus()
	{
		base.UpdateStatus();
		// Fill ratio of used capacity; the float cast avoids integer division, which would give 0
		// for any partly filled storage.
		mProgressBar.Progress = ViewModel.ResourcesCount / (float) ViewModel.CurrentStorageLevel.Capacity;
	}

	protected override void ClearHandlers(EssenceItemMediator essenceItem)
	{
		essenceItem.OnClicked -= SellEssenceClickHandler;
	}
}
