/*
 * Overrides Init and UpdateElements with empty bodies, so neither does any work for this screen.
 */
using UnityEngine;

using Garsatia;
using Garsatia.Gui;



public class ScreenDLFTrainingCenterMediator : ScreenMapObjectMediator
{

	public override void Init( IMapObjectView mapObjectView )
	{
	
	}

    protected override void UpdateElements()
    {
   
    }
}
