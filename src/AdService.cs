/*
 * Connects an ad backend to a shared data model. After the container is set, it creates and
 * initializes the backend and forwards model additions and updates to StateValueChanged listeners.
 * TryToShowAd asks shared logic whether a zone may show before calling the backend, and otherwise
 * reports the refusal. A finished show updates the zone's state. OnContainerSet must run before
 * TryToShowAd or OnDispose, since both use the fields it assigns.
 */
using System;
using Assets.SpaceAds.UnityAds;
using UnityEngine.Advertisements;

public abstract class AdService : ServiceBase, IAdService
{
    private const bool DEBUG = true;
    protected abstract IUnityAdsService InitService();

    public event Action<AdModel> StateValueChanged;

    private IUnityAdsService _service;
    private IAdsModel _model;
    private const Advertisement.DebugLevel LOG_LEVEL = Advertisement.DebugLevel.INFO;
    
    public AdService(){}
    public AdService(IServiceContainer container) : base(container){}

    /// <summary>
    /// Subclasses pick the backend through InitService. OnDispose removes the handlers added here.
    /// </summary>
    public override void OnContainerSet()
    {
        base.OnContainerSet();
        
        _service = InitService();
        _service.Init(DEBUG,  LOG_LEVEL);
        
        _service.OnResult += AfterAdShow;

        _model = Use<IDataCenter>().UnityAds;
        _model.ItemAdded += ModelChanged;
        _model.ItemUpdated += ModelChanged;
    }
    
    protected override void OnDispose()
    {
        _model.ItemAdded -= ModelChanged;
        _model.ItemUpdated -= ModelChanged;
        
        _service.OnResult -= AfterAdShow;
        
        base.OnDispose();
    }

    public bool CheckAdCanShow(string zoneId)
    {
        return SharedLogicQuery.Instance.Ads.CheckAdCanShow(zoneId);
    }
    
    public void TryToShowAd(string zoneId)
    {
        if (CheckAdCanShow(zoneId))
            _service.ShowAd(zoneId);
        else
            SharedLogicCommands.UpdateStateOnCanNotShowAd(zoneId);
    }

    private void ModelChanged(AdModel adModel)
    {
        if (StateValueChanged != null)
            StateValueChanged(adModel);
    }

    private void AfterAdShow(string zoneId, ShowResult res)
    {
        // Only a Finished result updates state, so any other ShowResult leaves the zone's state
        // unchanged.
        if (res == ShowResult.Finished)
            SharedLogicCommands.UpdateAdState(zoneId);
    }
}
