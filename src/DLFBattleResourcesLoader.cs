/*
 * Gathers the prefab names a battle needs, loads them through ResourceStorage, and calls back once
 * every request has reported. GetBattleLoadingList builds the names from the current battle's
 * dragons, their selected skills, all super skills and a fixed set of screens and effects.
 * CreateBattleLoadingList adds the manager view, and LoadResources must follow it. After the
 * battle, GetBattleUnloadingList gives the same names minus the manager view for
 * UnloadBattleResources. A ResourceLoader failure shows a connection error dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class DLFBattleResourcesLoader : ServiceBase, IResettable
{
    /// <summary>
    /// Replaced by CreateBattleLoadingList and cleared once every load has reported.
    /// </summary>
    private Queue<string> _toLoadPrefabNames = new Queue<string>();
    private int _loadedPrefabsCount;

    private System.Action _callBack;

    /// <summary>
    /// CreateLeagueLoadingList only clears the list, so a following LoadResources completes at
    /// once.
    /// </summary>
    void CheckLoadingList()
    {
        if (_toLoadPrefabNames.Count > 0)
            _toLoadPrefabNames.Clear();
    }

    public void CreateLeagueLoadingList()
    {
        CheckLoadingList();
    }

    public void CreateBattleLoadingList()
    {
        CheckLoadingList();

        _toLoadPrefabNames = GetBattleLoadingList();
        _toLoadPrefabNames.Enqueue("DLFBattleManagerView");
    }

    public Queue<string> GetBattleLoadingList()
    {
        Queue<string> res = new Queue<string>();

        // With no player, battles or current battle, the queue comes back empty.
        if (Locator.Player == null || Locator.Player.Battles == null || Locator.Player.Battles.CurrentBattle == null)
            return res;

        foreach(var dragonKvp in Locator.Player.Battles.CurrentBattle.Dragons)
        {
            // Names are not deduplicated; each entry makes its own load request and is counted
            // when it returns.
            if(!string.IsNullOrEmpty(dragonKvp.Value.mDragonDef.DragonPrefabName))
                res.Enqueue(dragonKvp.Value.mDragonDef.DragonPrefabName);

            foreach(var skillKvp in dragonKvp.Value.selected_skill_ids)
            {
                // Skill keys missing from the definitions are logged and left out.
                if (Locator.Def.DLFSkillsDefinition.Skills.ContainsKey(skillKvp.Key))
                {
                    DLFSkillDefiition skillDef = Locator.Def.DLFSkillsDefinition.Skills[skillKvp.Key];
                    res.Enqueue(skillDef.ActionPrefab);
                }
                else
                {
                    DebugLogs.D.LogError(DebugLogs.Category.Resources, "DLFBattleResourcesLoader.CreateBattleLoadingList() : DLFSkillsDefinition not contains key " + skillKvp.Key);
                }
            }
        }

        foreach(var kvp in Locator.Def.DLFSuperSkillsDefinition.SuperSkills)
        {
            res.Enqueue(kvp.Value.ActionPrefab);
        }
        res.Enqueue("DLFScreenBattleHUD");
        res.Enqueue("DLFScreenWinner");
        res.Enqueue("DLF_Death_Effect");
        res.Enqueue("DLF_Appereance_Effect");
        res.Enqueue("DLFScreenLoser");
        res.Enqueue("DLFBattleLog");
        res.Enqueue("ObjectPreviewSettings");
        res.Enqueue("DLF_Skill_Damage_Block_01");

        return res;
    }

    public Queue<string> GetBattleUnloadingList()
    {
        // Rebuilds the list from the current battle instead of reusing the load queue, so
        // CurrentBattle must still be set when this is called.
        return new Queue<string>( GetBattleLoadingList().ToList().FindAll(x => x != "DLFBattleManagerView"));
    }

    public void LoadResources(Action callBack)
    {
        // Removing before adding keeps this loader subscribed once across repeated calls.
        Use<ResourceLoader>().OnFailed -= OnLoadingFailed;
        Use<ResourceLoader>().OnFailed += OnLoadingFailed;

        if (_callBack != null)
            DebugLogs.D.LogError(DebugLogs.Category.Resources, "DLFBattleResourcesLoader mCallBack not cleaned ");
        this._callBack = callBack;
        // An empty list invokes the callback immediately.
        if (_toLoadPrefabNames.Count == 0)
        {
            OnAllResourcesLoaded();
        }
        else
        {
            _loadedPrefabsCount = 0;

            // Iterates a copy because a load callback that fires synchronously can clear the queue
            // mid-loop.
            List<string> toLoadCopy = _toLoadPrefabNames.ToList();
            foreach (string loadingPrefab in toLoadCopy)
            {
                ResourceStorage.Instance.GetUnsafe<GameObject>(loadingPrefab, OnSingleResourceLoaded);
            }
        }
    }

    /// <summary>
    /// Every callback counts, including a null prefab; with 12 names, completion happens on the
    /// 12th callback.
    /// </summary>
    void OnSingleResourceLoaded(GameObject loadedPrefab)
    {
        _loadedPrefabsCount++;
        if (_toLoadPrefabNames.Count == _loadedPrefabsCount)
        {
            _toLoadPrefabNames.Clear();
            OnAllResourcesLoaded();
        }          
    }

    /// <summary>
    /// The callback is cleared after it runs, so a second completion does nothing and LoadResources
    /// can detect a callback left behind.
    /// </summary>
    void OnAllResourcesLoaded()
    {
        if (_callBack != null)
        {
            _callBack();
            _callBack = null;
        }
        Use<ResourceLoader>().OnFailed -= OnLoadingFailed;
    }

    /// <summary>
    /// Only unsubscribes and reports; the stored callback is not invoked.
    /// </summary>
    void OnLoadingFailed()
    {
        Use<ResourceLoader>().OnFailed -= OnLoadingFailed;

        OnReportLoadingError();
    }

    void OnReportLoadingError()
    {
        Locator.Updater.ShowErrorDialog("internetConnectionLostMessage", null,
            ServerError.BUNDLE_DOWNLOAD_FAILED, Locator.Updater.ErrorDialogOkPressedHandler);
    }

    public void UnloadBattleResources(Queue<string> resToUnload)
    {
        CustomLogger.LogDebug("Unload after battle " + resToUnload.Count, string.Empty);
        // Dequeues the caller's queue, which is empty afterwards.
        while (resToUnload.Count > 0)
        {
            Use<IResourceStorage>().ReleaseResourceByKey(resToUnload.Dequeue(), false);
        }
        Use<IResourceStorage>().ClearUnused();
    }

    public void UnloadResources()
    {
        Use<IResourceStorage>().Uninit();
    }

    public void Reset()
    {
        Use<ResourceLoader>().OnFailed -= OnLoadingFailed;
    }
}
