/*
 * Holds an inspector-assigned list of pivot objects; it has no behavior.
 */
using System.Collections.Generic;
using UnityEngine;

public class DLFPivotsContaner : MonoBehaviour
{
    public List<GameObject> mPivots;


	private void Start ()
	{
	}
	
	private void Update ()
	{
	}
}
