/*
 * Makes Container resolve the implementation as soon as RegisterType registers it.
 */
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public class InstantiateAtRegisterAttribute : Attribute
{
	public InstantiateAtRegisterAttribute()
	{

	}
}
