/*
 * Screen-type view whose only behaviour is wiring its close button's click to Close when the view
 * is created.
 */
using UnityEngine;

public class ScreenTestMediator : ViewBase
{
    [SerializeField]
    private UIButton mCloseButton;

    #region Inherited members
    public override ViewType ViewType { get { return ViewType.Screen; } }

    public override void OnCreate()
    {
        Events.Map(mCloseButton.onClick, Close);
    }
    #endregion

    #region Static methods
    #endregion
}
