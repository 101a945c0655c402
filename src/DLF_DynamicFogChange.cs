using UnityEngine;

/// <summary>
/// Dynamically changes fog at the runetime of the game.
/// </summary>
public class DLF_DynamicFogChange : MonoBehaviour 
{
	/// <summary>
	/// Stores the fog color.
	/// </summary>
	public Color m_SceneFogColor = Color.white;
	/// <summary>
	/// Stores fog near camera distance.
	/// </summary>
	public float m_NearFog = 30;
	/// <summary>
	/// Stores fog far camera distance.
	/// </summary>
	public float m_FarFog = 60;
	/// <summary>
	/// Stores fog blend.
	/// </summary>
	public float m_Blend = 0;//[0..1]
	/// <summary>
	/// The old scene fog color.
	/// </summary>
	Color m_OldSceneFogColor;
	/// <summary>
	/// The old near fog.
	/// </summary>
	float m_OldNearFog = 30;
	/// <summary>
	/// The old far fog.
	/// </summary>
	float m_OldFarFog = 60;
	/// <summary>
	/// The m_ root script.
	/// </summary>
	private DLF_SceneRenderSettings mRootScript;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		//Getting access to root script.
		mRootScript = (DLF_SceneRenderSettings)FindObjectOfType(typeof(DLF_SceneRenderSettings));
		// Without a root script, this component does nothing in Update or OnDestroy.
		if(mRootScript != null)
		{
			//Stores defaults scene fog setting into variables.
			m_OldSceneFogColor = mRootScript.m_FogColor;
			// The root's values at Start are both the blend origin and what OnDestroy restores.
			m_OldNearFog = mRootScript.m_FogNear;
			m_OldFarFog = mRootScript.m_FogFar;
		}
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Dynamically changes fog settings at the runtime.
		if(mRootScript != null)
		{
			// m_Blend 0 keeps the root's starting fog, and 1 gives this component's values. Lerp
			// clamps to [0,1]. Example: start near 0, m_NearFog 30, blend 0.5 gives 15.
			mRootScript.m_FogColor = Color.Lerp(m_OldSceneFogColor, m_SceneFogColor, m_Blend);
			mRootScript.m_FogNear = Mathf.Lerp(m_OldNearFog, m_NearFog, m_Blend);
			mRootScript.m_FogFar = Mathf.Lerp(m_OldFarFog, m_FarFog, m_Blend);
		}
	}
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		// Return to default state when destroy it.
		if(mRootScript != null)
		{
			// This restores the values captured at Start and undoes any blend.
			mRootScript.m_FogColor = m_OldSceneFogColor;
			mRootScript.m_FogNear = m_OldNearFog;
			mRootScript.m_FogFar = m_OldFarFog;
		}
	}
}
