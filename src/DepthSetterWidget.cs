/*
 * Inspector data holder pairing a depth value with a target UIPanel; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class DepthSetterWidget : MonoBehaviour
{
    [SerializeField]
    public int depth;
    [SerializeField]
    public UIPanel target;
}
