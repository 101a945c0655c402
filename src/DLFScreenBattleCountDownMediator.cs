/*
 * Screen view for the battle countdown, driven by DLFScreenBattleCountDownViewModel.
 * PrepareBindings links the localized label's visibility to IsLabelVisible and its argument to
 * Text. The serialized key selects the localized string, and the back button does nothing on this
 * screen.
 */
using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFScreenBattleCountDownMediator), "DLFScreenBattleCountDown")]

public class DLFScreenBattleCountDownMediator : ViewBaseForViewModel<DLFScreenBattleCountDownViewModel>, IBackButtonHandler
{
    [SerializeField]
    private string mForcedAttackLocalizeKey;
              
    public ComplexLocalizedLabel _localizedLable;

    private System.Collections.IEnumerator Delay()
    {
        yield return new WaitForSeconds(3.25f);
    }

    public void Init()
    {
        StartCoroutine(Delay());
    }

    protected override void PrepareBindings()
    {
        Bind(() => LocalizedLabelVisible, a => a.IsLabelVisible);
        Bind(() => LabelText, a => a.Text);
    }

    public string LabelText
    {
        get
        {
            // The getter always returns null. Only the setter forwards a value, into the label.
            return null;
        }
        set
        {
            // The incoming value is passed as the argument for the serialized key, not shown as
            // raw text.
            _localizedLable.Init(mForcedAttackLocalizeKey, value);
        }
    }

    private bool LocalizedLabelVisible
    {
        get { return _localizedLable.gameObject.activeSelf; }
        set { NGUITools.SetActive(_localizedLable.gameObject, value); }
    }

    public override ViewType ViewType
    {
        get { return ViewType.Screen; }
    }
    #region IBackButtonHandler

    public void OnBackButton()
    {
    }

    #endregion
}
