/*
 * Runs an on-screen debug panel for previewing dragon armor. Three buttons each swap one dragon
 * between its plain and armored object. Four buttons pick an armor set, which is a prefab paired
 * with a skin material. Picking a set destroys the object holding the current DragonArmorStore,
 * spawns the new set prefab, has every DragonArmorSettings in the scene reload its data, and then
 * puts the material into the second slot of three skin renderers. Awake applies set 0, so the
 * scene starts with a set loaded.
 */
using UnityEngine;

public class DragonSwick : MonoBehaviour 
{
    public GameObject mDragon;
    public GameObject mArmoredDragon;

    public GameObject mDragon1;
    public GameObject mArmoredDragon1;

    public GameObject mDragon2;
    public GameObject mArmoredDragon2;

    public GameObject mSet0;
    public GameObject mSet1;
    public GameObject mSet2;
    public GameObject mSet3;

    public Material mSet0Mat;
    public Material mSet1Mat;
    public Material mSet2Mat;
    public Material mSet3Mat;

    public Renderer mskin1;
    public Renderer mskin2;
    public Renderer mskin3;

    void Awake()
    {
        SetSet(mSet0, mSet0Mat);
    }

    void OnGUI()
    {
        if (GUILayout.Button("ROCK ON/OFF", GUILayout.MinHeight(50), GUILayout.MinWidth(100)))
        {
            // If the plain dragon is inactive, including when both objects are off, the button
            // ends with the plain one shown and the armored one hidden.
            if (mDragon.activeSelf)
            {
                mDragon.SetActive(false);
                mArmoredDragon.SetActive(true);
            }
            else
            {
                mArmoredDragon.SetActive(false);
                mDragon.SetActive(true);
            }
        }

        if (GUILayout.Button("EXOTIC ON/OFF", GUILayout.MinHeight(50), GUILayout.MinWidth(100)))
        {
            if (mDragon1.activeSelf)
            {
                mDragon1.SetActive(false);
                mArmoredDragon1.SetActive(true);
            }
            else
            {
                mArmoredDragon1.SetActive(false);
                mDragon1.SetActive(true);
            }
        }

        if (GUILayout.Button("NATURE ON/OFF", GUILayout.MinHeight(50), GUILayout.MinWidth(100)))
        {
            if (mDragon2.activeSelf)
            {
                mDragon2.SetActive(false);
                mArmoredDragon2.SetActive(true);
            }
            else
            {
                mArmoredDragon2.SetActive(false);
                mDragon2.SetActive(true);
            }
        }

        if (GUILayout.Button("Set0", GUILayout.MinHeight(50), GUILayout.MinWidth(100)))
        {
            SetSet(mSet0, mSet0Mat);
        }

        if (GUILayout.Button("Set1", GUILayout.MinHeight(50), GUILayout.MinWidth(100)))
        {
            SetSet(mSet1, mSet1Mat);
        }

        if (GUILayout.Button("Set2", GUILayout.MinHeight(50), GUILayout.MinWidth(100)))
        {
            SetSet(mSet2, mSet2Mat);
        }

        if (GUILayout.Button("Set3", GUILayout.MinHeight(50), GUILayout.MinWidth(100)))
        {
            SetSet(mSet3, mSet3Mat);
        }
    }

    private void SetSet(GameObject _set, Material _mat)
    {
        if (DragonArmorStore.Current != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old store object still
            // exists while the new set is spawned and the settings update.
            Destroy(DragonArmorStore.Current.gameObject);
        }

        Instantiate(_set);

        foreach (Object obj in FindObjectsOfType(typeof(DragonArmorSettings)))
        {
            DragonArmorSettings settings = (DragonArmorSettings)obj;
            settings.UpdateData();
        }

        SetMaterial(mskin1, _mat);
        SetMaterial(mskin2, _mat);
        SetMaterial(mskin3, _mat);
    }

    private void SetMaterial(Renderer _rend, Material _mat)
    {
        // Renderer.materials returns a copy, so the edited array must be assigned back. Each skin
        // renderer needs at least two material slots, or index 1 throws.
        Material[] mats = _rend.materials;
        mats[1] = _mat;
        _rend.materials = mats;
    }
}
