/*
 * Turns cheat requests into named game actions with parameter dictionaries and sends them through
 * a shared controller. The controller is stored by Init, which must run first, because every
 * dispatch uses that stored controller.
 */
using System.Collections.Generic;

using System.Linq;




internal class CheatCommands

{

    /// <summary>
    /// Set by Init and shared by all the static methods below.
    /// </summary>
    private static ISharedController _dispatcher;



    public static void Init(ISharedController dispatcher)

    {

        _dispatcher = dispatcher;

    }



    private static void DispatchGameAction(string _name, Dictionary<string, object> _params)

    {

        // Every cheat passes false as the third argument.
        _dispatcher.OnAction(_name, _params, false);

    }



    public static void FuckTutorial()

    {

    }



    public static void GiveResource(string _name, int _amount)

    {

        // The amount is stored boxed as an int; receivers find it under the key "amount", and the
        // resource under "name".
        DispatchGameAction("cheat_give_resource", new Dictionary<string, object>() { { "name", _name }, { "amount", _amount } });

    }



    public static void CleanObstacles(CheatObstacleTypes _types = CheatObstacleTypes.all)

    {

        // The enum goes out as its member name, for example "all", so renaming a member changes
        // the string the game logic receives.
        DispatchGameAction("cheat_remove_obstacles", new Dictionary<string, object>() { { "items_type", _types.ToString() } });

    }



    public static void SetLevel(int _level)

    {

        DebugLogs.D.LogWarning("Common", "Set level" + _level);

        // The level is written to the log before dispatch, so it appears even if the dispatch
        // throws.
        DispatchGameAction("cheat_set_level", new Dictionary<string, object>() { { "level", _level } });

    }



    public static void GiveItem(string _typeId) 

    {

        DebugLogs.D.LogWarning("Common", string.Format("Give item: {0}", _typeId));

        DispatchGameAction("cheat_give_item", new Dictionary<string, object>() { { "type_id", _typeId } });

    }



    public static void CraftItem(string _itemType, string _typeId)

    {

        // Both values are passed through as strings without checks, so empty or unknown ids reach
        // the controller unchanged.
        DispatchGameAction("cheat_craft_item", new Dictionary<string, object>() { { "item_type", _itemType }, { "type_id", _typeId } });

    }

}
