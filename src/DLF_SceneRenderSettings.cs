using UnityEngine;

/// <summary>
/// Scene render settings.
/// </summary>
[ExecuteInEditMode]
public class DLF_SceneRenderSettings : MonoBehaviour 
{
	/// <summary>
	/// Stores overlay color.
	/// </summary>
	public Color m_SceneOverlayColor = Color.white;
	/// <summary>
	/// Flag to show if fog should be affected.
	/// </summary>
	public bool m_AffectFog = true;
	/// <summary>
	/// Stores a value that indicates whether fog near.
	/// </summary>
	public float m_FogNear = 0.0f;
	/// <summary>
	/// The m_ fog far.
	/// </summary>
	public float m_FogFar = 100.0f;
	/// <summary>
	/// The m_ fog color.
	/// </summary>
	public Color m_FogColor = Color.white;
	/// <summary>
	/// Stores a value that indicates whether fog.
	/// </summary>
	public bool m_Fog =  true;
	/// <summary>
	/// The m_ fog mod.
	/// </summary>
	public FogMode m_FogMod = FogMode.ExponentialSquared;
	/// <summary>
	/// The m_ fog density.
	/// </summary>
	public float m_FogDensity = 100.0f;
	/// <summary>
	/// Stores a value that indicates whether affect ambient.
	/// </summary>
	public bool m_AffectAmbient = true;
	/// <summary>
	/// The m_ ambient color.
	/// </summary>
	public Color m_AmbientColor = Color.white;
	/// <summary>
	/// The old fog start distance.
	/// </summary>
	float oldFogStartDistance;
	/// <summary>
	/// The old fog end distance.
	/// </summary>
	float oldFogEndDistance;
	/// <summary>
	/// The old color of the fog.
	/// </summary>
	Color oldFogColor;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		//Stores scene default values.
		oldFogStartDistance = RenderSettings.fogStartDistance;
		// These are captured before any override so OnDestroy can put them back. Fog mode, density
		// and the fog on/off flag are not saved.
		oldFogEndDistance = RenderSettings.fogEndDistance;
		oldFogColor = RenderSettings.fogColor;
		//Call global material functions.
		mMaterialGlobalSettings();
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		//Call fog functions.
		mfogColorSettings();
	}
	/// <summary>
	/// Materials global settings.
	/// </summary>
	public void mMaterialGlobalSettings()
	{
		//Set global ambient color.
		if(m_AffectAmbient)
		{
			// Ambient is applied only at Start, so later edits to m_AmbientColor have no effect.
			RenderSettings.ambientLight = m_AmbientColor;
		}
	}
	/// <summary>
	/// Changes fog color on render stage.
	/// </summary>
	public void mfogColorSettings()
	{
		//Set overlay scene color.
		Shader.SetGlobalColor("_SceneOverlayColor", m_SceneOverlayColor);
		//Set overlay fog color.
		RenderSettings.fogColor = (m_FogColor * m_SceneOverlayColor);
		// Fog color is tinted by the overlay every frame even when m_AffectFog is false. Only the
		// settings below depend on the flag.
		if(m_AffectFog)
		{
			//Set scene fog settings.
			RenderSettings.fog = m_Fog;
			RenderSettings.fogMode = m_FogMod;
			// Density is stored in thousandths, so the default 100 becomes 0.1.
			RenderSettings.fogDensity = m_FogDensity * 0.001f;
			// Start and end distances only matter in Linear fog mode. Density only matters in the
			// exponential modes.
			RenderSettings.fogStartDistance = m_FogNear;
			RenderSettings.fogEndDistance = m_FogFar;
		}
	}
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		//Return fog to default settings.
		RenderSettings.fogColor = oldFogColor;
		// Only what Start saved is restored.
		RenderSettings.fogStartDistance = oldFogStartDistance;
		RenderSettings.fogEndDistance = oldFogEndDistance;
	}
}
