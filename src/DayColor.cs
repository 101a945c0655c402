/*
 * Pushes the ambient color, shadow color and shadow compensation into global shader properties
 * once at start, so later inspector edits have no effect.
 */
using UnityEngine;

public class DayColor : MonoBehaviour {
	
	public Color m_Ambient  = Color.white;
	public Color m_Shadows = Color.black;
	public float m_shadowCompensation;
	// Use this for initialization
	void Start () {
		
		Shader.SetGlobalFloat("shadowCompensation", m_shadowCompensation);
		Shader.SetGlobalColor("_DayNightColor", m_Ambient);
        Shader.SetGlobalColor("_ShadowColor", m_Shadows);
	}
}
