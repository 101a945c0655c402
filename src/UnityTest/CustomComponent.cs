/*
 * Component holding a float field that defaults to 3 and a float auto-property.
 */
using UnityEngine;

namespace UnityTest
{
public class CustomComponent : MonoBehaviour
{
	public float MyFloatField = 3.0f;
	public float MyFloatProp { get; set; }
}
}
