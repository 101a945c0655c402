/*
 * Extension predicates over dragon element data. Busy is true for any availability other than
 * Available, and each level check compares the level with a minimum held in
 * DragonElementSortingHelper, returning true only when the level is below it.
 */
using Scripts.Gui.Dialog.Wrappers;

public static class DragonElementExt
{
    public static bool Busy(this IDragonElementData data)
    {
        return data.Availability != DragonAvailability.Available;
    }

    // Minimal levels check

    public static bool LevelMatchForBreed(this IDragonElementData data)
    {
        // The comparison is strict, so a dragon exactly at the minimum gives false.
        return data.Level < DragonElementSortingHelper.MIN_BREED_LEVEL;
    }

    public static bool LevelMatchForSpray(this IDragonElementData data)
    {
        return data.Level < DragonElementSortingHelper.MIN_SPRAY_LEVEL;
    }

    public static bool LevelMatchForTrayning(this IDragonElementData data)
    {
        return data.Level < DragonElementSortingHelper.MIN_TRAINING_LEVEL;
    }

    public static bool LevelMatchForEvolution(this IDragonElementData data)
    {
        return data.Level < DragonElementSortingHelper.MIN_EVOLUTION_LEVEL;
    }

    public static bool LevelMatchForBattle(this IDragonElementData data)
    {
        return data.Level < DragonElementSortingHelper.MIN_BATTLE_LEVEL;
    }
}
