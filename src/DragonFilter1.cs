/*
 * Classifies a dragon for one of two linked selection slots, where OtherFilter is the partner slot
 * and must be assigned before CheckDragon runs. Checks run in order and the first match wins:
 * already chosen in the partner slot, busy (Storage or another activity), below level 4, breed not
 * allowed with the partner's choice. Otherwise the dragon is Available.
 */
using Scripts.Gui.Dialog.Wrappers;

public class DragonFilter1
{
    private AllowedBreedsDefinition _allowedBreed;

    /// <summary>
    /// Used to check for incompatibility.
    /// </summary>
    public  DragonFilter1 OtherFilter;

    public  DragonModelData1 SelectedDragon;

    public DragonFilter1( AllowedBreedsDefinition allowedBreed )
    {
        _allowedBreed = allowedBreed;
    }

    public DragonAvailability CheckDragon( DragonModelData1 dragon )
    {
        if ( OtherFilter.SelectedDragon != null && OtherFilter.SelectedDragon.Id == dragon.Id ) return DragonAvailability.Other;
        if ( dragon.Dragon.ActivityType != null )
        {
            if ( dragon.Dragon.ActivityType == DragonObjectModel.Activity.Storage ) return DragonAvailability.Storage;
            return DragonAvailability.Activity;
        }

        if ( dragon.Level < 4 ) return DragonAvailability.Level;

        if ( OtherFilter.SelectedDragon != null && !_allowedBreed.IsBreedAllowed( OtherFilter.SelectedDragon.Elements, dragon.Elements ) )
            return DragonAvailability.OppositeElement;

        return DragonAvailability.Available;
    }
}
