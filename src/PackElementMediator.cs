/*
 * Pack card that uses the base class's filling unchanged and reports itself as a child component.
 */
using UnityEngine;
using Garsatia.Core.Config;
using Garsatia.Gui;

[PlatformSpecificView(RunPlatform.All, typeof(PackElementMediator), "PackElement")]
public class PackElementMediator : PackMediatorBase
{
	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}
}
