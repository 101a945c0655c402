/*
 * Names each kind of info dialog; every value except None carries a TypeMap attribute naming the
 * mediator type bound to that kind, so None is the only kind with no mediator.
 */
using UnityEngine;


namespace Assets.Scripts.Gui.Dialog
{
    public enum InfoType
    {
        None,
        [TypeMap(typeof(DialogHelpMediator))]
        Help,
        [TypeMap(typeof(DialogRandomEggInfoMediator))]
        RandomEgg,
        [TypeMap(typeof(DialogDragonInfoMediator))]
        Dragon,
        [TypeMap(typeof(DialogMapObjectInfoMediator))]
        MapObject,
        [TypeMap(typeof(DialogArmorCraftProcessMediator))]
        ArmorCraftProcess,
        [TypeMap(typeof(DialogAmuletCraftProcessMediator))]
        AmuletCraftProcess
    }
}
