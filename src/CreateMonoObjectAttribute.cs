/*
 * Marks a service class that Container creates as a component on a named GameObject, optionally
 * kept across scene loads.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public class CreateMonoObjectAttribute : Attribute
{
	public CreateMonoObjectAttribute(string objectName, bool dontDestroyOnLoad = true)
	{
		DontDestroyOnLoad = dontDestroyOnLoad;
		ObjectName = objectName;
	}

	public bool DontDestroyOnLoad { get; private set; }

	public string ObjectName { get; set; }
}
