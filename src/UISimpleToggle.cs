/*
 * Widget that switches between a selected and an unselected child object.
 */
using UnityEngine;

public class UISimpleToggle : UIWidget
{
    #region Variables

    #region Inspector

    [SerializeField] public GameObject mSelected;
    [SerializeField] public GameObject mUnselected;
    [SerializeField, HideInInspector] private bool mStateSelected;

    #endregion

    #endregion    

    #region Properties

    #region Public

    #region Rutine

    /// <summary>
    /// Setting this stores the flag and then activates exactly one of the two children; the backing
    /// field is serialized but hidden in the inspector.
    /// </summary>
    [ExposeProperty]
    public bool Selected
    {
        get
        {
            return mStateSelected;
        }
        set
        {
            mStateSelected = value;
            UpdateState();
        }
    }

    #endregion

    #endregion

    #endregion

    #region Methods

    private void UpdateState()
    {
        mSelected.SetActive(mStateSelected);
        mUnselected.SetActive(!mStateSelected);
    }

    #endregion
}
