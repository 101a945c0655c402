/*
 * Shows six color buttons for a guild emblem, each mapped by position to an entry in the color
 * list bound from the view model. A click stores that color string in ColorString and closes the
 * view. The back button stores null instead, so callers reading ColorString after close can tell a
 * cancel from a choice.
 */
using System.Collections.Generic;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(GuildEmblemColorsDropDownDialogMediator), "GuildEmblemColorsDropDown")]
public class GuildEmblemColorsDropDownDialogMediator : DropDownDialogMediatorBase<GuildEmblemColorsDropDownDialogViewModel>
{   
    [SerializeField] private UIButton _button1;
    [SerializeField] private UIButton _button2;
    [SerializeField] private UIButton _button3;
    [SerializeField] private UIButton _button4;
    [SerializeField] private UIButton _button5;
    [SerializeField] private UIButton _button6;

    /// <summary>
    /// Bound from the view model; needs at least six entries, or a click on a later button throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private List<string> ColorsStrings { get; set; }

    public string ColorString { get; set; }

    public override void OnBackButton()
    {
        ColorString = null;
        Close();
    }

    private void Awake()
    {
        // Click handlers are wired once, when Unity wakes the component.
        Events.Map(_button1.onClick, OnBackButton1Click);
        Events.Map(_button2.onClick, OnBackButton2Click);
        Events.Map(_button3.onClick, OnBackButton3Click);
        Events.Map(_button4.onClick, OnBackButton4Click);
        Events.Map(_button5.onClick, OnBackButton5Click);
        Events.Map(_button6.onClick, OnBackButton6Click);
    }

    private void OnBackButton1Click()
    {
        ColorString = ColorsStrings[0];
        Close();
    }

    private void OnBackButton2Click()
    {
        ColorString = ColorsStrings[1];
        Close();
    }

    private void OnBackButton3Click()
    {
        ColorString = ColorsStrings[2];
        Close();
    }

    private void OnBackButton4Click()
    {
        ColorString = ColorsStrings[3];
        Close();
    }

    private void OnBackButton5Click()
    {
        ColorString = ColorsStrings[4];
        Close();
    }

    private void OnBackButton6Click()
    {
        ColorString = ColorsStrings[5];
        Close();
    }

    protected override void PrepareBindings()
    {
        this.Bind(() => ColorsStrings, vm => vm.ColorsStrings);
    }
}
