using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
#endif

[ExecuteInEditMode]
public class ArmorTest : MonoBehaviour
{
    private const float TIMER = 0.1f;

    [SerializeField]
    private ArmorSet[] mArmorSets;

    [HideInInspector]
    [SerializeField]
    private string mCurrentArmorSet;

    public IEnumerable<ArmorSet> ArmorSets
    {
        get
        {
            return mArmorSets;
        }
    }

    public string CurrnetArmorSet
    {
        get
        {
            return mCurrentArmorSet;
        }
    }

    private LinkedList<Armored> mArmorecdDragons = new LinkedList<Armored>();
    private float mLastTime;

    void Update()
    {
        if (Time.realtimeSinceStartup - mLastTime < TIMER)
        {
            return;
        }

        mLastTime = Time.realtimeSinceStartup;
        
        mArmorecdDragons.Clear();

        Object[] armored = GameObject.FindObjectsOfType(typeof(Armored));
        for (int i = 0; i < armored.Length; i++)
        {
            mArmorecdDragons.AddLast((Armored)(armored[i]));
        }
    }

    public void SetArmor(ArmorSet _armorSet)
    {
        mCurrentArmorSet = _armorSet.name;
        
        foreach (Armored a in mArmorecdDragons)
        {
            a.Remove();
        }

        foreach (Armored a in mArmorecdDragons)
        {
            a.Set(_armorSet);
        }
    }

    public void RemoveArmor()
    {
        mCurrentArmorSet = string.Empty;

        foreach (Armored a in mArmorecdDragons)
        {
            a.Remove();
        }

    }
}
