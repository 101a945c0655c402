/// <summary>
/// Sells one object: SetTarget takes a view's model or a model directly, Confirm sends the sale
/// through SharedLogicCommands, and Cancel just forgets the target.
/// </summary>
public class SellTool : AToolBase
{
    protected IObjectModel _targetModel;

    public SellTool(IServiceContainer container) : base(container)
    {

    }
    
    public override string Name { get { return "sell"; } }

    public override bool CancelsWhenDisabled { get { return true; } }

    public override bool CapturedDrag
    {
        get { return false; }
    }

    public override void SetTarget(object target)
    {
        // Targets of any other type leave the previous model in place.
        if (target is IObjectView)
        {
            _targetModel = (target as IObjectView).Model;
        }
        else if (target is IObjectModel)
        {
            _targetModel = target as IObjectModel;
        }
    }
    public override void ResetTarget()
    {
        
    }

	public override bool Confirm()
	{
        SharedLogicCommands.SellItem(_targetModel.ItemId, _targetModel.TypeId);
        // The target is cleared, so another Confirm needs a new SetTarget.
        _targetModel = null;
		return true;
	}

	public override void Cancel()
	{
        _targetModel = null;
	}

	public override void OnClick(MouseProxyEvent e)
	{

	}

	public override void OnRelease(MouseProxyEvent e)
	{

	}
}
