/*
 * Validate returns the given object unchanged, and ValidateDragon maps a creature to its game
 * object.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class BundleValidator
{
    private const float SAVE_MOVE_SATE_PROBABILITY = 0.3f;

    public static Object Validate(Object _obj)
    {
        return _obj;
    }

    private static Object ValidateDragon(Creature _creature)
    {
        return _creature.gameObject;
    }
}
