/*
 * Contract for moving one movable object between islands and archipelagos. An object is put in,
 * possibly with a destination archipelago, then read back or cleared, and its transfer can be
 * resumed. Read-only source, target and change flags describe the move in progress.
 */
using System;

public interface IObjectTransferService : IServiceBase
{
    /// <summary>
    /// Raised with the object model when a transfer resumes.
    /// </summary>
    event Action<IObjectModel> OnTransferResume;

    bool TransferInProgress { get; }
    string SourceArchipelagoId { get; }
    int SourceIslandId { get; }
    bool IsArchipelagoChanged { get; }
    bool IsIslandChanged { get; }
    string TargetArchipelagoId { get; }
    int TargetIslandId { get; }
    string ToArchipelagoId { get; }
    string MigrationTargetArchipelago { get; }
    IMovableObject GetObject();
    void PutObject(IMovableObject objectToMove);
    void PutObject(IMovableObject objectToMove, string toArchipelagoId);
    void ClearObject();
    void UpdateTransferStatus();
    bool CanTransferTo(string archipelagoId);
    bool CanTransferFrom(int itemId, string archipelagoId);
    void ResumeTransfer();
}
