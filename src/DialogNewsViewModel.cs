/*
 * Drives a news dialog that pages over active news banners sorted by start date. The constructor
 * loads and sorts the banners and records every start timestamp. SelectNews sets the current
 * index, marks that banner seen and re-announces the per-page texts. On dispose, the seen and all
 * timestamps go to player preferences. Other members build banner child view models, a preview
 * list that puts level-locked items last, and item labels that include "limited" for products in
 * the active pack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.CrossPromo;
using UnityEngine;

public class DialogNewsViewModel : ViewModelBase
{
    private List<NewsBannerDefinition> newsDef;
    private int currentNewsIndex;
    /// <summary>
    /// Start dates of the banners the player has viewed; banners with equal start dates share a
    /// single entry.
    /// </summary>
    private List<long> seenTimestamps = new List<long>();
    private List<long> allTimestamps = new List<long>();

    public DialogNewsViewModel(Container container, IViewModelFactory factory) : base(container, factory)
    {
        newsDef = container.Use<INewsHelper>().GetActiveNews();
		
        // Ascending order puts the oldest banner first and the newest at the last index.
        newsDef.Sort((first, second) => first.StartDate.CompareTo(second.StartDate));
        newsDef.ForEach(t => allTimestamps.Add(t.StartDate));
    }

    public EventDefinition ActiveEventId { get; set; }

    public int FirstShowPage
    {
        get {
            // With no active event, the newest (last) banner opens. Otherwise it is the banner
            // whose EventId matches, or -1 when FindIndex finds none, which an empty list also
            // gives.
            return ActiveEventId == null ? newsDef.Count - 1 : newsDef.FindIndex(t => t.EventId == ActiveEventId.TypeId);
        }
    }

    public int CountNews
    {
        get
        {
            return newsDef.Count;
        }
    }

    public string PanelHeaderText
    {
        get {
            var result = string.Empty;
            // Each NewsType maps to a locale key, and any other value throws
            // ArgumentOutOfRangeException.
            switch (NewsType)
            {
                case NewsType.Text:
                    result = "new_version_changes_title";
                    break;
                case NewsType.Event:
                    result = "pack_offer_button";
                    break;
                case NewsType.Pack:
                    result = "new_items";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return Use<ILocale>().Get(result);
        }
    }

    public string EventTimer
    {
        get {
            //get actual pack def
            var pack = Use<IDataCenter>().Definitions.PacksDefinition.Packs.FirstOrDefault(x => x.TypeId == CurrentNews.PackId);
            var now = Use<ITimeProvider>().GetTime();
            // The timer is empty when the current banner's pack is missing or not active right
            // now.
            if (pack == null || !pack.IsActive(now))
                return string.Empty;
            
            var expiresIn = pack.ExpiresDate - now;
            return ToolHelper.StringifyTime(expiresIn, ToolHelper.DIALOG_TIME_SCHEMA, 1);
        }
    }

    public string NewsText
    {
        get
        {
            return Locale.Instance.GetString(CurrentNews.TextId);
        }
    }

    public string NewsDateText
    {
        get
        {
            return ToolHelper.GetDayMonthString(CurrentNews.StartDate);
        }
    }

    public NewsType NewsType
    {
        get
        {
            return CurrentNews.Type;
        }
    }

    public NewsBannerDefinition CurrentNews
    {
        get
        {
            // The index is 0 until SelectNews runs, so with an empty news list this indexer
            // throws.
            return newsDef[currentNewsIndex];
        }
    }

    public bool HasActiveNews
    {
        get
        {
            return Use<INewsHelper>().HasNews;
        }
    }
    public IEnumerable<NewsBannerItemViewModel> CreateBannersItemVm()
    {
        // Select is lazy: a new set of child view models is created each time the result is
        // enumerated, not when this method is called.
        var enumerable = newsDef.Select((t, index) =>
        {
            var newsBannertItemViewModel = CreateChildViewModel<NewsBannerItemViewModel>();
            newsBannertItemViewModel.Def = t;
            return newsBannertItemViewModel;
        });
        return enumerable;
    }

    public List<DialogPreviewElementsListMediator.PreviewElementItem> GetPreviewItemsDefs()
    {
        var arr = CurrentNews.ItemsId;
        var result = new List<DialogPreviewElementsListMediator.PreviewElementItem>(arr.Length);
        var notLockedList = new List<DialogPreviewElementsListMediator.PreviewElementItem>();
        var defs = Use<IDataCenter>().Definitions;
        foreach (var id in arr)
        {
            var objDef = (ObjectDefinition)defs.GetDefinition(id);
            var item = new DialogPreviewElementsListMediator.PreviewElementItem
            {
                def = objDef,
                labels = ManageLabels(objDef)
            };
            // An item is locked when its minimum level is above the player's level; for example, a
            // minimum of 10 with a player at level 8 is locked.
            var isRestricted = defs.IsDefMinLevelRestrict(objDef) > Use<IDataCenter>().PlayerModel.Level;
            if (isRestricted)
            {
                result.Add(item);
                continue;
            }
            notLockedList.Add(item);
        }
        // Unlocked items come first and locked items after, each group keeping its original order:
        // ids A (locked), B and C (locked) become B, A, C.
        result.InsertRange(0, notLockedList);
        return result;
    }

    public void SelectNews(int index)
    {
        currentNewsIndex = index;
        SetSeenNews(currentNewsIndex);
        PropertyChanged(() => NewsDateText);
        PropertyChanged(() => NewsType);
        PropertyChanged(() => PanelHeaderText);
        PropertyChanged(() => EventTimer);
        PropertyChanged(() => NewsText);
    }

    public bool GetMaxCountForElement(ObjectDefinition definition, out int objectCount, out int maxObjectCount)
    {
        return Use<IMarketHelper>().GetMaxCountForElement(definition, out objectCount, out maxObjectCount);
    }

    private void SetSeenNews(int index)
    {
        var timestamp = newsDef[index].StartDate; 
        if (!seenTimestamps.Contains(timestamp))
            seenTimestamps.Add(timestamp);
    }
    private List<string> ManageLabels(BaseDefinition def)
    {
        var dataCenter = Use<IDataCenter>();
        // ToList makes a new list, so adding "limited" below does not change the market's label
        // data.
        var list = dataCenter.Definitions.Market.GetLablesId(def.TypeId).ToList();
        if (def is MarketItemDefinition)
        {
            //выясняем лимитированное ли это предложение
            var pack = dataCenter.Definitions.PacksDefinition.GetActivePack(dataCenter.PlayerModel.Level);
            // A market item gets "limited" when it appears in the pack that is active for the
            // player's level.
            if (pack != null && pack.ProductPresent.ContainsKey(def.TypeId))
                list.Add("limited");
        }
        return list;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // The timestamps are saved after base disposal, so the pages seen during the dialog are
        // stored when it closes.
        PlayerPreferences.SetSeenTimestamps(seenTimestamps, allTimestamps, _container);
    }
}
