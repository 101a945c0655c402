using UnityEngine;

#if UNITY_EDITOR
#endif

public class DragonArmorStore : MonoBehaviour 
{
    [System.Serializable]
    public class Data
    {
        public DragonArmorSettings.Data.Type mType;
        public GameObject mPrefab;
    }

    [SerializeField]
    private Data[] mData;

    private static DragonArmorStore mDragonArmorStore;
    public static DragonArmorStore Current
    {
        get
        {
            return mDragonArmorStore;
        }
    }

	void Awake () 
    {
        mDragonArmorStore = this;
	}

    public GameObject GetArmor(DragonArmorSettings.Data.Type _type)
    {
        for (int i = 0; i < mData.Length; i++)
        {
            if (mData[i].mType == _type)
            {
                return Instantiate(mData[i].mPrefab);
            }
        }

        return null;
    }
}
