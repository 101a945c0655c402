using System;

/// <summary>
/// Holds the one object being moved between islands and archipelagos. The source place is taken
/// from navigation when the object is put; the target place follows navigation on
/// UpdateTransferStatus and ResumeTransfer.
/// </summary>
public class ObjectTransferService : ServiceBase, IObjectTransferService
{
    public event Action<IObjectModel> OnTransferResume = delegate { };

    private IMovableObject _object;

    public bool TransferInProgress
    {
        get { return _object != null; }
    }

    public string SourceArchipelagoId { get; private set; }

    public int SourceIslandId { get; private set; }

    public string TargetArchipelagoId { get; private set; }

    public int TargetIslandId { get; private set; }

    /// <summary>
    /// The only archipelago the object may go to, or null when any allowed one will do.
    /// </summary>
    public string ToArchipelagoId { get; private set; }

    public bool IsArchipelagoChanged
    {
        get { return TransferInProgress && SourceArchipelagoId != TargetArchipelagoId; }
    }

    public bool IsIslandChanged
    {
        get { return TransferInProgress && SourceIslandId != TargetIslandId; }
    }

    /// <summary>
    /// Buildings that must leave their island before another can be unlocked go to the default
    /// archipelago.
    /// </summary>
    public string MigrationTargetArchipelago
    {
        get { return NavigationServiceHolder.Default; }
    }

    public IMovableObject GetObject()
    {
        return _object;
    }

    public void PutObject(IMovableObject objectToMove)
    {
        PutObject(objectToMove, null);
    }

    public void PutObject(IMovableObject objectToMove, string toArchipelagoId)
    {
        var navigation = Use<INavigationService>();
        _object = objectToMove;
        ToArchipelagoId = toArchipelagoId;
        SourceArchipelagoId = navigation.CurrentArchipelago;
        SourceIslandId = navigation.CurrentIslandId;
        TargetArchipelagoId = SourceArchipelagoId;
        TargetIslandId = SourceIslandId;
    }

    public void ClearObject()
    {
        _object = null;
        ToArchipelagoId = null;
        SourceArchipelagoId = null;
        SourceIslandId = 0;
        TargetArchipelagoId = null;
        TargetIslandId = 0;
    }

    /// <summary>
    /// Takes the place the player is now at as the transfer target.
    /// </summary>
    public void UpdateTransferStatus()
    {
        if (!TransferInProgress)
            return;
        var navigation = Use<INavigationService>();
        TargetArchipelagoId = navigation.CurrentArchipelago;
        TargetIslandId = navigation.CurrentIslandId;
    }

    /// <summary>
    /// With nothing held any archipelago is allowed; otherwise the object decides.
    /// </summary>
    public bool CanTransferTo(string archipelagoId)
    {
        return _object == null || _object.CanTransferTo(archipelagoId);
    }

    public bool CanTransferFrom(int itemId, string archipelagoId)
    {
        return Use<ISharedLogicQuery>().Map.CanTransferAnywhere(itemId, archipelagoId);
    }

    /// <summary>
    /// Called once the player has arrived where the object should go: the target is updated and
    /// listeners continue the move with the held object.
    /// </summary>
    public void ResumeTransfer()
    {
        if (!TransferInProgress)
            return;
        UpdateTransferStatus();
        OnTransferResume(_object);
    }
}
