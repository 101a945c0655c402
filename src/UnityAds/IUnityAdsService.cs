/*
 * An ad service that checks or tries showing an ad for a definition, answering with a
 * CantShowReason, plus an availability bool and showing and shown events.
 */
using System;
using Assets.Scripts.GameData.Definitions.CommonDefinition;

namespace UnityAds
{
	public interface IUnityAdsService : IServiceBase, IModelService
	{
		event Action<AdShowResult>			AdShown;
		event Action						AdShowing;
		CantShowReason						CanShowAd( UnityAdDefinition adDefinition );
		bool								IsAvailable(UnityAdDefinition adDefinition);
		CantShowReason						TryShowAd( UnityAdDefinition adDefinition );
	}
}
