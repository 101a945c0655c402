/*
 * Shows a farm. After init it recreates the crop's view and links it to this farm, and it forwards
 * timer visibility to that crop view. It also toggles a growth effect made of one effect per child
 * of Targets. A tap opens the farm screen except while the crop is grown or in states 1 and 3. A
 * pending quest hint instead opens the farm screen with a highlighted button or the crop selection
 * dialog, then clears the hint.
 */
using System;
using UnityEngine;

public class FarmMapObjectView : MapObjectView<FarmMapObjectModel>
{
    #region Constructors

    public FarmMapObjectView(FarmMapObjectModel model, IServiceContainer container) : base(model, container)
    {
    }

    #endregion Constructors

    #region Override Methods

    protected override void InitDone()
    {
        base.InitDone();

        RestoreCrops();
    }

    public override void ShowScreen()
    {
        var st = Model.StateId;
        // The quest hint path runs before the Initialized check and clears the flag even when
        // quest params are missing.
        if (Model.NeedQuestHint)
        {
            OnShowFromQuest();
            Model.NeedQuestHint = false;
        }
        else
        {
            if (!Initialized)
                return;
            if (Model == null || Model.CropIsGrown)
                return;
            if (st == 1 || st == 3)
                    return;

            GuiManager.I.ShowScreen<ScreenFarmMediator>(false)
                      .Init(this);
        }
    }
    
    private void OnShowFromQuest()
    {
        var questServiceParams =  Model.QuestServiceParams;
        if (questServiceParams == null)
        {
            DebugLogs.D.LogWarning("Quests", "Warning, empty quest params");
            return;
        }

        // case1 highlights CollectBtn for a grown crop, else SpeedUpBtn; case2 opens crop
        // selection with the quest's type_id.
        if (Model.QuestHintCases == QuestHintCases.case1)
        {
            GuiManager.I.ShowScreen<ScreenFarmMediator>(false)
                      .Init(this);

            if (Model.CropIsGrown)
            {
                QuestHintPool.HighlightUIButton("CollectBtn");
            }
            else
            {
                QuestHintPool.HighlightUIButton("SpeedUpBtn");
            }
        }
        else if (Model.QuestHintCases == QuestHintCases.case2)
        {
            GuiManager.I.ShowDialog<DialogCropSelectionMediator>()
                      .Init(Model, Model.QuestServiceParams["type_id"].ToString());
        }
    }

    #region GameView

    public Transform GetCropTargets()
    {
        if (GameInstance == null)
            throw new Exception("can't get crop targets");
        return GameInstance.transform.Find("Targets");
    }
    #endregion GameView

    #endregion Override Methods

    #region Public Methods

    public override void SetTimerVisible(bool visible)
    {
        base.SetTimerVisible(visible);
        var model = Model;
        if (model == null)
            return;

        var cropId = model.CropId;
        // A CropId of 0 is skipped, since no crop view is looked up.
        if (cropId == 0)
            return;

        var cropView = this.Use<IMapView>().GetView(cropId) as CropObjectView;
        if (cropView != null)
            cropView.SetTimerVisible(visible);
    }

    public void SetCropGrowthEffect(bool enable)
    {
        WhenInstantiated(() =>
        {
            if (enable)
            {
                // The GrowEffect child acts as a marker: if it exists, nothing is added. Disabling
                // destroys it together with all per-target effects under it.
                if (GameInstance.transform.FindChild("GrowEffect") != null)
                    return;

                var mainEffectGo = new GameObject("GrowEffect");
                mainEffectGo.transform.parent = GameInstance.transform;

                var targets = GetCropTargets();
                // One effect per Targets child, placed at that child's world position.
                for (int count = targets.childCount, i = 0; i < count; i++)
                {
                    var tr = targets.GetChild(i);
                    var effectPosition = tr.position;
                    var prefab = ResourceStorage.Instance.Get<UnityEngine.Object>("FoodGrowingEffect");
                    this.Use<Instantiator>().Instantiate(mainEffectGo.transform, prefab, effectPosition, Quaternion.identity);
                }
            }
            else
            {
                var mainEffect = GameInstance.transform.FindChild("GrowEffect");
                if (mainEffect == null)
                    return;
                var go = mainEffect.gameObject;
                if (go == null)
                    return;
                UnityEngine.Object.Destroy(go);
            }
        });
    }

    public void RestoreCrops()
    {
        WhenInstantiated(() =>
        {
            var crop = Use<IDataCenter>().ModelsPool.GetObjectModel(Model.CropId);
            if (crop != null)
            {
                // The crop's view is recreated and, when it is a CropObjectView, given this farm
                // through SetFarm.
                var view = Use<IGameObjectsMediator>().RecreateView(crop, false) as CropObjectView;
                if (view != null)
                    view.SetFarm(this);
            }
        });
    }

    #endregion Public Methods
}
