/*
 * Supplies one decor token's state to the dragon book. The icon and texts come from the assigned
 * TokenItemData, and progress is the number of items in the models pool whose type is the token's
 * TargetId. It subscribes to item changes when it is built and unsubscribes on disposal. It raises
 * ResultText and TokenState again only for changes to its own id.
 */
using UnityEngine;

public class DragonBookDecorVm : ViewModelBase
{
    private string id;
    private bool showExistTokenSprite;
    private TokenItemData _data;

    public DragonBookDecorVm(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        SubscribeChangeMapItemsCount();
    }

    public string ID
    {
        get
        {
            return _data.TargetId;
        }
    }

    public TokenItemData Data
    {
        get { return _data; }
        // ID, progress and every text read Data, so it has to be set before they are read.
        // Assigning it raises every derived property.
        set
        {
            _data = value;
            PropertyChanged(() => IconKey);
            PropertyChanged(() => ItemResultText);
            PropertyChanged(() => ResultText);
            PropertyChanged(() => TokenState);
        }
    }

    public bool ShowExistTokenSprite
    {
        get
        {
            // Complete once progress reaches MaxCount. The nonzero check keeps a token with 0
            // required and 0 held inactive.
            int localProgress = Progress;
            return localProgress >= MapItemConditionCount && localProgress!=0;
        }
    }

    public int MapItemConditionCount
    {
        get
        {
            return _data.MaxCount;
        }
    }

    public string IconKey
    {
        get
        {
            return _data.TokenIcon;
        }
    }

    public string ItemResultText
    {
        get
        {
            return _data.TokenResultText;
        }
    }

    public string TokenState
    {
        get
        {
            return ShowExistTokenSprite ? "dynamic_tokens" : "inactive_tokens";
        }
    }

    public DragonDefinition DragonType { get; set; }

    private int Progress
    {
        get
        {
            return Use<IDataCenter>().ModelsPool.GetItemsIdByType(ID).Count;
        }
    }

    public string ResultText
    {
        get
        {
            var localProgress = Progress;
            // Text shows only when more than one item is needed. For example, 5 held of 3 needed
            // is clamped to "3/3".
            if (MapItemConditionCount > 1)
            {
                return Mathf.Clamp(localProgress, 0, MapItemConditionCount) + "/" + MapItemConditionCount;
            }
            return string.Empty;
        }
    }

    public bool CanStartDecorScenario
    {
        get { return _data.HaveDragon && _data.TokenState == TokenInfoElementState.MapItemToken; }
    }

    private void SubscribeChangeMapItemsCount()
    {
        Use<IDataCenter>().ModelsPool.OnItemsChange += UpdateResultText;
    }

    private void UnSubscribeChangeMapItemsCount()
    {
        var dataCenter = Use<IDataCenter>();
        // The null checks let disposal finish without a data center or pool.
        if (dataCenter != null && dataCenter.ModelsPool != null)
        {
            dataCenter.ModelsPool.OnItemsChange -= UpdateResultText;
        }
    }

    private void UpdateResultText(string chanedID)
    {
        if (chanedID == ID)
        {
            PropertyChanged(()=>ResultText);
            PropertyChanged(() => TokenState);
        }
    }

    public TokenMarketDecorVm CreatScenarioVM()
    {
        var vm = CreateChildViewModel<TokenMarketDecorVm>();
        vm.Token = Data;
        vm.DragonType = DragonType;
        return vm;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        UnSubscribeChangeMapItemsCount();
    }
}
