using UnityEngine;

/// <summary>
/// Dynamically changes overlay color at the runtime of the game.
/// </summary>
[ExecuteInEditMode]
public class DLF_DynamicColorChange : MonoBehaviour 
{
	/// <summary>
	/// Stores the color of the scene overlay.
	/// </summary>
	public Color m_SceneOverlayColor = Color.white;
	/// <summary>
	/// The m_ root script.
	/// </summary>
	private DLF_SceneRenderSettings mRootScript;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() 
	{
		// Getting access to root script.
		mRootScript = (DLF_SceneRenderSettings)FindObjectOfType(typeof(DLF_SceneRenderSettings));
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() 
	{
		// Set color to the root settings.
		if(mRootScript != null)
		{
			// This is written every frame, so while this component exists its color replaces the
			// root's own value. Edit mode included.
			mRootScript.m_SceneOverlayColor = m_SceneOverlayColor;
		}
	}
}
