/*
 * Owns the dialog action listener for the scene. On Start, or on the first access to
 * ActionListener if that comes earlier, it reuses an AndroidListener already in the scene or
 * creates a new one. A new listener lives on its own game object with PersistentObject attached,
 * and the manager hands it out as an ICommonListener.
 */
using System;
using UnityEngine;

[CreateMonoObject("SceneUpdater", true)]
public class NativeDialogManager : ServiceBaseMonoBehaviour, INativeDialogManager
{
    #region Fields

    private ICommonListener mActionListener;

    #endregion

    #region Unity functions

    public NativeDialogManager()
    {
    }

    public void Start()
    {
        InitListener();
    }

    #endregion

    #region Properties
    
    /// <summary>
    ///     Action listener singleton realization
    /// </summary>
    public ICommonListener ActionListener
    {
        get
        {
            if (mActionListener != null)
            {
                return mActionListener;
            }

            // Lazy setup covers callers that reach the property before Start has run.
            InitListener();
            return mActionListener;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Find android listener or instantiate new one 
    /// </summary>
    private void InitListener()
    {
        // Searching first avoids creating a second listener object when one already exists.
        mActionListener = FindObjectOfType(typeof(AndroidListener)) as ICommonListener;

        if (mActionListener == null)
        {
            DebugLogs.D.Log("Common", "Try create own listener");
            var listenerObj = new GameObject("AndroidListener");
            listenerObj.AddComponent<PersistentObject>();
            mActionListener = listenerObj.AddComponent<AndroidListener>();
        }
    }

    #endregion
}
