/*
 * Base component with a settable virtual Progress value that subclasses override to drive a
 * visible bar.
 */
using UnityEngine;

public class AProgressBar : MonoBehaviour
{
    public virtual float Progress { get; set; }
}
