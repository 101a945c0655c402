/*
 * Drives the day–night look. Every frame, in the editor too, it writes the ambient color to the
 * global _DayNightColor property, overriding anything DayColor set, and applies the fog color.
 * Phase methods swap the sky material's two textures, and night start and end spawn or remove
 * effects.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class DayNightManager : MonoBehaviour {

	//Day-night logic
	public Color m_Ambient;
	public Color m_Fog;
	public bool m_Night;

	//Sky change logic
	public Renderer m_SkyMaterial;
	private Material m_Mat;
	public Texture _1Texture;
	public Texture _2Texture;
	public Texture _3Texture;
	public Texture _4Texture;

	//Night particle item
	public GameObject NightEffect;
	public GameObject[] NightEffectPoints;
	/// <summary>
	/// Holds the instances spawned by m_NightBegin so m_DayBegin can destroy them; each
	/// m_NightBegin call adds another set.
	/// </summary>
	private List<Object> Effects = new List<Object>();
	
	// Use this for initialization
	void Start () 
	{
		// Renderer.material gives this renderer its own material instance, so the phase texture
		// swaps leave the shared asset untouched.
		m_Mat = m_SkyMaterial.material;

	}
	
	// Update is called once per frame
	void Update () 
	{
		Shader.SetGlobalColor("_DayNightColor", m_Ambient);
		RenderSettings.fogColor = m_Fog;
	}
	public void m_NightBegin()
	{
		m_Night = true;
		foreach (GameObject NEffect in NightEffectPoints)
		{
			Effects.Add(Instantiate(NightEffect, NEffect.transform.position, NEffect.transform.rotation));
		}
	}
	public void m_DayBegin()
	{
		m_Night = false;
		foreach (GameObject NEffect in Effects)
		{
			Destroy(NEffect);
		}
		// Clearing after destroying keeps destroyed references out of the list for the next night.
		Effects.Clear();
	}
	
	public void m_Morning()
	{
		m_Mat.SetTexture("_MainTex",_1Texture);
		m_Mat.SetTexture("_MainTex2",_2Texture);
	}
	
	public void m_Day()
	{
		m_Mat.SetTexture("_MainTex",_3Texture);
		m_Mat.SetTexture("_MainTex2",_2Texture);
	}
	
	public void m_Sunset()
	{
		m_Mat.SetTexture("_MainTex",_3Texture);
		m_Mat.SetTexture("_MainTex2",_4Texture);
	}
	
	public void m_Nightt()
	{
		m_Mat.SetTexture("_MainTex",_1Texture);
		m_Mat.SetTexture("_MainTex2",_4Texture);
	}
}
