/*
 * Screen mediator for decor map objects. Init runs the base setup, then checks the speed-up,
 * upgrade and sell buttons and redraws.
 */
using UnityEngine;

using Garsatia.Gui;



[PlatformSpecificView (Garsatia.Core.Config.RunPlatform.All, typeof (ScreenDecorMediator), "ScreenDecor"  )]
public class ScreenDecorMediator : ScreenMapObjectMediator
{

	public override void Init( IMapObjectView mapObjectView )
	{
        // A disposed mediator skips base setup and the button refresh.
        if ( IsDisposed )
            return;

        base.Init(mapObjectView);
        UpdateElements();
	}


    protected override void UpdateElements()
    {
        CheckSpeedUpButton();     
        CheckUpgradeButton();  
        CheckSellButton();
        Redraw();
	}
}
