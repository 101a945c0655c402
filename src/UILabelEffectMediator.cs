/*
 * Shows a "+value" label that moves along the y axis through a registered animation. A timer
 * subscription calls Close, which also destroys the GameObject.
 */
using Garsatia.Core.Config;
using System;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificView(RunPlatform.All, typeof(UILabelEffectMediator), "UILabelEffect")]
public class UILabelEffectMediator : ViewBaseForViewModel<UILabelEffectViewModel>
{
    [SerializeField]
    private UILabel _label;

    private void Start()
    {
        Use<Assets.Scripts.Gui.CrossPromo.ITimersService>().Subscribe(15 * 60, Close, true);
        // The update callback writes each animated value v into the local y position and sets x
        // and z to zero.
        RegisterAnimation(0.7, 0, 55, EasingMode.EaseIn, () => {  }, (a, t, v, s) => { transform.localPosition = new Vector3(0f, (float)v, 0f); });
    }

    public void Init(long value)
    {
        _label.text = "+" + value;
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }

    public override ViewType ViewType => ViewType.ChildComponent;
}
