/*
 * Bit flags for view creation combined with |; Empty is 0 and CreateGameObject | GuiCreation gives
 * 5.
 */
using System;

using ViewCreation;

namespace ViewCreation 
{
	[Flags]
	public enum CreationOptions 
	{
		Empty				= 0,
		
		CreateGameObject	= 1 << 0,
		AddRootViewComponent= 1 << 1,
		GuiCreation			= 1 << 2,
		
		SnapToParent		= 1 << 3,
	}
}
