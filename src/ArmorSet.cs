/*
 * ArmorSet exposes a serialized array of Armor entries as an enumerable, together with one body
 * material. Armored.Set walks this set to dress a character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArmorSet : MonoBehaviour, IEnumerable<Armor>
{
    [SerializeField]
    Material mBodyMaterial;

    public Material BodyMaterial { get { return mBodyMaterial; } }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return mArmors.GetEnumerator();
    }

    public IEnumerator<Armor> GetEnumerator()
    {
        return ((IEnumerable<Armor>)(mArmors)).GetEnumerator();
    }

    [SerializeField]
    Armor[] mArmors = new Armor[]{};
}
