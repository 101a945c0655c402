/*
 * Buy tool for web input: outside the old tutorial the new object follows the pointer once
 * selected, a press on it pauses the drag, and a release with event id "-1" resumes and confirms.
 * During the old tutorial, clicks and releases use the base behaviour.
 */
using System.Collections.Generic;
using Scripts.Common.Helpers;
using UnityEngine;

public class WebBuyTool : BuyTool
{
    public WebBuyTool(IServiceContainer container, IMapObjectDragger dragger) : base(container, dragger)
    {
    }

    protected override void SelectTarget()
    {
        base.SelectTarget();
        if (!TutorialModel.InTutorialOld)
        {
            _dragger.StartDrag(_targetView, _targetModel.Definition.ObstacleType.GetValueOrDefault(), false, false);
        }
    }

    public override void OnClick(MouseProxyEvent _event)
    {
        if (TutorialModel.InTutorialOld)
        {
            base.OnClick(_event);
        }
        else if (_targetView == _event.TargetView)
        {
            _dragger.PauseDrag(true);
        }
    }

    public override void OnRelease(MouseProxyEvent _event)
    {
        if (TutorialModel.InTutorialOld)
        {
            base.OnRelease(_event);
        }
        else
        {
            // A "-2" release returns to the main screen and cancels; the next check then returns
            // because "-2" is not "-1".
            if (_event.Event != null && _event.Event.CurrentEventId == "-2")
            {
                GuiManager.I.Screen.ShowMainScreen();
                Cancel();
            }
            if (_event.Event != null && _event.Event.CurrentEventId != "-1")
            {
                return;
            }
            if (_targetView != null)
            {
                _dragger.PauseDrag(false);
                // Without an input event the drag only resumes.
                if (_event.Event != null)
                {
                    Confirm();
                }
            }
        }
    }

    public override bool Confirm()
    {
        if (TutorialModel.InTutorialOld)
        {
            base.Confirm();   
        }
        // An invalid spot does nothing and still returns true.
        if (_dragger.IsValidPosition)
        {
            _dragger.StopDrag();
            PlaceTarget();
            DeleteFakeObject();
            GuiManager.I.Screen.ShowMainScreen();
            BuyForRealBalance = false;
        }
        return true;
    }

}
