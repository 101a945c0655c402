/*
 * Storage dialog variant for the listed platforms. It sells an essence when its item is clicked
 * and shows a bar for how full the storage is.
 */
using System.Collections.Generic;
using Garsatia.Core;
using Config = Garsatia.Core.Config;
using Garsatia.Gui;
using Coroutine = System.Collections.IEnumerator;

using UnityEngine;
using System;
using Assets.Scripts.GameData.ViewModels;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.Develop | Garsatia.Core.Config.RunPlatform.Android | Garsatia.Core.Config.RunPlatform.iOS | Garsatia.Core.Config.RunPlatform.Amazon | Garsatia.Core.Config.RunPlatform.Wp,
                      typeof(DialogEssencesStorageMediator),
                      "DialogEssencesStorage")]
public class DialogEssencesStorageMediator : DialogEssencesStorageMediatorBase
{	
	[SerializeField]
	private ClippedProgressbar mProgressBar;

	protected override void AddHandlers(EssenceItemMediator essenceItem)
	{
		// ClearHandlers removes the same handler when the base clears the items on dispose.
		essenceItem.OnClicked += SellEssenceClickHandler;
	}

	protected override void UpdateStatus()
	{
		base.UpdateStatus();
		// The float cast avoids integer division; for example, 30 essences in a capacity of 120
		// give 0.25.
		mProgressBar.Progress = ViewModel.ResourcesCount / (float) ViewModel.CurrentStorageLevel.Capacity;
	}

	protected override void ClearHandlers(EssenceItemMediator essenceItem)
	{
		essenceItem.OnClicked -= SellEssenceClickHandler;
	}
}
