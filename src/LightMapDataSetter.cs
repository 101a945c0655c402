/*
 * At Start, copies the serialized _unity_Lightmap_ST vector into this object's Renderer through a
 * property block, so only this renderer's shader receives it.
 */
using UnityEngine;

public class LightMapDataSetter : MonoBehaviour {

	public Vector4 _unity_Lightmap_ST;

	public LightMapDataSetter() {
    }
	
	public void Start () {
        MaterialPropertyBlock properties = new MaterialPropertyBlock();
        Renderer renderer = GetComponent<Renderer>();
        renderer.GetPropertyBlock(properties);
        properties.Clear();
        properties.SetVector("_unity_Lightmap_ST", _unity_Lightmap_ST);
        renderer.SetPropertyBlock(properties);
    }
}
