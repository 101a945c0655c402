using UnityEngine;

/// <summary>
/// Armor attach points of a dragon model: for each armor piece type, the bone it hangs on.
/// UpdateData puts the current DragonArmorStore's piece of each type there, replacing the old one.
/// </summary>
public class DragonArmorSettings : MonoBehaviour
{
    [System.Serializable]
    public class Data
    {
        public enum Type
        {
            Braser,
            Helm,
            Kneecap,
            Legsute,
            Shoulder,
            Trail,
            Trail_Ring
        }

        public Type mType;
        public Transform mPivot;

        [System.NonSerialized]
        public GameObject mInstance;
    }

    [SerializeField]
    private Data[] mData = new Data[0];

    void Start()
    {
        UpdateData();
    }

    public void UpdateData()
    {
        if (mData == null)
        {
            return;
        }
        foreach (Data data in mData)
        {
            if (data.mInstance != null)
            {
                Destroy(data.mInstance);
                data.mInstance = null;
            }
            if (DragonArmorStore.Current == null || data.mPivot == null)
            {
                continue;
            }
            GameObject armor = DragonArmorStore.Current.GetArmor(data.mType);
            if (armor == null)
            {
                continue;
            }
            armor.transform.parent = data.mPivot;
            armor.transform.localPosition = Vector3.zero;
            armor.transform.localRotation = Quaternion.identity;
            data.mInstance = armor;
        }
    }
}
