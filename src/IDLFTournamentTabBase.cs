/*
 * Disposable tournament tab view initialised with its tournament dialog mediator.
 */
using System;

public interface IDLFTournamentTabBase : IDisposable, IView
{
    void Init(DLFDialogTournamentMediator dLFDialogTournamentMediator);
}
