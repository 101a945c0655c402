/*
 * Previews a building's upgrade on the map and sends an "upgrade" action with the chosen
 * coordinates and the BuyForRealBalance flag. SetTarget requires a view with a model, a definition
 * and an upgrade definition, then asks the view to load the upgrade, and highlights and validates
 * the spot both at once and again when loading finishes. When the upgraded size matches the
 * current one it confirms at once; otherwise the player may drag it first. Confirm and Cancel both
 * reset BuyForRealBalance, so it must be set before each upgrade.
 */
using System;
using System.Collections.Generic;

public class UpgradeTool : AMapToolBase
{
    private MapObjectDefinition _upgradeDefinition;

	public UpgradeTool(IServiceContainer container, IMapObjectDragger dragger)
		: base(container, dragger)
	{
	}

    public override string Name { get { return "upgrade"; } }

    public override bool CancelsWhenDisabled { get { return true; } }

    // передавать ли данные о том, что покупка апгрейда состоится за реальные деньги или за баланс
    public bool BuyForRealBalance { get; set; }

    public override bool CapturedDrag
    {
        get { return true; }
    }

    public override void SetTarget(object target)
    {
        _targetView = target as IMapObjectView;
        if (_targetView == null)
        {
            throw new Exception("_target for UpgradeTool must be MapObjectView");
        }
        _targetModel = _targetView.Model;
        if (_targetModel == null)
        {
            throw new Exception("_target model in UpgradeTool is not MapObjectModel");
        }
        _targetDefinition = _targetModel.Definition;
        if (_targetDefinition == null)
        {
            throw new Exception("_target def in UpgradeTool is not MapObjectDefinition");
        }

        _upgradeDefinition = _targetDefinition.UpgradeTypeDef;

        if (_upgradeDefinition == null)
        {
            throw new Exception("No upgrade type def found");
        }

        // The load may finish after the tool is done; a null _targetView then means confirmed or
        // cancelled, and the callback returns. Otherwise the old highlight is removed before a new
        // one is built.
        _targetView.LoadUpgradeView(() =>
        {
            if (_targetView == null)
            {
                return;
            }
            SetEditObjectShader();
            RemoveHighlight();
            CreateHighlight();
            _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), _targetModel.ItemId);
        });
        SetEditObjectShader();
        CreateHighlight();
        _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), _targetModel.ItemId);

        // This Confirm may run before the upgrade view loads; the load callback then finds no
        // target.
        if (_targetView.IsUpgradedSizeSame())
        {
            Confirm();
        }
    }
    public override void ResetTarget()
    {

    }

    public override void OnClick(MouseProxyEvent e)
    {
        if (e.TargetView != _targetView)
        {
            return;
        }
        _dragger.StartDrag(_targetView, _targetModel.Definition.ObstacleType.GetValueOrDefault(), true, true);
    }
    public override void OnRelease(MouseProxyEvent e)
    {
        if (e.TargetView == _targetView)
        {
            _dragger.StopDrag();
        }
    }
    public override bool Confirm()
	{
        // Highlight and shader are reset first on every path.
        RemoveHighlight();
        SetDefaultObjectShader();
        if (_dragger.IsValidPosition && _targetView != null)
        {
            // Coords use Math.Round, which rounds halves to even: 12.5 gives 12 and 13.5 gives 14.
            var data = new Dictionary<string, object>
            {
                {"item_id", _targetView.Model.ItemId},
                {"coords", new Dictionary<string, object>
                    {
                        {"x", (int) Math.Round(_targetView.TargetModelPosition.x)},
                        {"y", (int) Math.Round(_targetView.TargetModelPosition.z)}
                    }
                },

                {"buy_for_real_balance", BuyForRealBalance}
            };
            _dragger.StopDrag();
            _dragger.DestroyHighlights();
            FxSoundManager.Instance.SoundManager.Play("click");

            // The view is prepared before the action goes out, and its loaded flag is reset
            // afterwards.
            _targetView.PrepareForUpgrade();
            _container.Use<ISharedController>().OnAction(Name, data, false);

            _targetView.ResetUpgradeViewLoaded();

            UserEventLog.LogEvent(UserEventType.upgrade, null, _targetDefinition.TypeId);

            _targetView = null;
        }
        else
        {
            // An invalid spot cancels the upgrade and explains why in a dialog; true is still
            // returned.
            Cancel();
            string title = Locale.Instance.GetString("upgrade_title");
            string message = Locale.Instance.GetString("cant_place_here");
            var mediator = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            mediator.InitOK(title, message, "close");
        }
        BuyForRealBalance = false;
		return true;
	}

	public override void Cancel()
	{
        FxSoundManager.Instance.SoundManager.Play("decline");
        RemoveHighlight();
        SetDefaultObjectShader();
        if (_targetView == null)
        {
            BuyForRealBalance = false;
	        return;
	    }
        _targetView.UnloadUpgradeView();
        _dragger.StopDrag();
        _dragger.DestroyHighlights();
	    // The view returns to its model's rotation and position only if it has an instance.
	    if (_targetView.CurrentInstance != null)
	    {
	        _targetView.SetRotation(_targetView.Model.Rotation);
            _targetView.SetPosition(((MapObjectModel)_targetView.Model).Position);
	    }
	    BuyForRealBalance = false;
	    _targetView = null;
	}
}
