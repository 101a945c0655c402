using System;

/// <summary>
/// Egg helper service whose read-only flags say whether upgrading, placing and cleaning are
/// possible. PlaceEgg reports an int through complete and takes an optional cancel, while the other
/// calls move to the nursery, upgrade a breeding cave or go to a building.
/// </summary>
public interface IEggHelper : IServiceBase
{
    bool CanUpgrade { get; }

    bool CanPlace { get; }

    bool CanPlaceEggAnywhere { get; }

    bool CanUpgradeIncubatorSomewhere { get; }

    bool CanCleanRuinNursery { get; }

    void PlaceEgg(Action<int> complete, Action cancel = null, bool fromMarket = false);

    void MoveToNursery();

    void TryUpgrade(int breedingCaveId, Action completeHandler = null);

    void GoToBuilding(IMapObjectView view, bool moveCamera = true, bool closeAllDialogs = true);
}
