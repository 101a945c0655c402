/*
 * Loads an armor set prefab by URL and applies its ArmorSet to the dragon's Armored component. It
 * returns at once if the dragon, the URL or the Armored component is missing, or if the URL is
 * empty. Otherwise ResourceStorage.Instance.Get passes the loaded object to a callback. The
 * callback logs an error and stops if the object is null or has no ArmorSet.
 */
using UnityEngine;

public class WearDragonHelper
{
    public static void UpdateArmor(GameObject _dragon, string _armorSetUrl)
    {
        if (_dragon == null || _armorSetUrl == null)
        {
            return;
        }

        // Captured here so the callback applies the set to this same component.
        Armored mArmored = _dragon.GetComponent<Armored>();

        if (mArmored == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(_armorSetUrl))
        {
            return;
        }

        ResourceStorage.Instance.Get<GameObject>(_armorSetUrl, _dragon, _set =>
                                                                             {
                                                                                 if (_set == null)
                                                                                 {
                                                                                     DebugLogs.D.LogError("Common", "Something wrong. Armor " + _armorSetUrl + " set broken! ");
                                                                                     return;
                                                                                 }

                                                                                 var mArmorSet = _set.GetComponent<ArmorSet>();

                                                                                 if (mArmorSet == null)
                                                                                 {
                                                                                     DebugLogs.D.LogError("Common", "Something wrong. Armor " + _armorSetUrl + " have no ArmorSet component! ");
                                                                                     return;
                                                                                 }

                                                                                 // Unity's == reports a destroyed component as null,
                                                                                 // so a dragon destroyed before the callback runs is
                                                                                 // skipped.
                                                                                 if (mArmored != null)
                                                                                     mArmored.Set(mArmorSet);
                                                                             },
                                                 false, true);
    }
}
