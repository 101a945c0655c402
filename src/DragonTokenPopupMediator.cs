/*
 * Drives a short-lived popup that slides its body in, waits, and slides back out. Its visibility
 * is bound to the view model's PopupVisible, alongside the name and icon bindings. Showing
 * restarts the slide-in and sets a hide deadline that Update checks each frame; reaching it starts
 * the slide-out, whose completion calls ViewModel.DisablePopup. The object starts inactive, so a
 * show request activates it, and OnEnable replays ShowPopup if activation takes effect later.
 * Clicking the token notifies the view model and opens the dragon book dialog.
 */
using System.Collections.Generic;
using Garsatia.Core;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DragonTokenPopupMediator), "DragonTokenPopup")]
public class DragonTokenPopupMediator : ViewBaseForViewModel<DragonTokenPopupViewModel>
{
    [SerializeField]
    private TextureLoaderMediator DragonImage;
    [SerializeField]
    private List<UILabel> LabelsDragonName;
    [SerializeField]
    private GameObject PopupBody;

    public Vector2 TweenInOffset;
    public float TweenInDuration;
    public float TweenOutDuration;
    public float HideTimeout;

    private float _hideTime;
    private bool _fadeInEnqueued;
    private bool _fadingOut;
    private TweenPosition _posTweener;

    public void ClickToken()
    {
        ViewModel.PopupClicked();

        var dragonBookVM = ViewModel.CreatDragonBookVM();
        Use<IGuiManager>().CreateView<DialogDragonBookView>(null, null, dragonBookVM);
    }

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public override ViewType ViewType
    {
        get { return ViewType.ChildComponent; }
    }

    public override void Update()
    {
        base.Update();

        // _fadingOut keeps the slide-out from restarting every frame. Only HidePopup clears it.
        if (Time.time > _hideTime && !_fadingOut)
        {
            FadeOutPopup();
        }
    }

    private void OnEnable()
    {
        if (_fadeInEnqueued)
        {
            _fadeInEnqueued = false;
            ShowPopup();
        }
    }

    private void OnDisable()
    {
        if (ContainsViewModel)
        {
            ViewModel.DisablePopup();
        }
    }

    protected override void PrepareBindings()
    {
        base.PrepareBindings();

        Bind(() => Visibility, vm => vm.PopupVisible);
        Bind(() => DragonName, vm => vm.DragonName);
        Bind(() => DragonIcon, vm => vm.DragonIcon);
    }

    private void OnPopupClick(string dragonTypeId, List<string> newTokens)
    {
        ViewModel.PopupClicked();
    }

    private string DragonName
    {
        get { return null; }
        set
        {
            foreach (var label in LabelsDragonName)
            {
                label.text = value;
            }
        }
    }

    private string DragonIcon
    {
        get { return null; }
        set { DragonImage.LoadTexture(value); }
    }

    private bool Visibility
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
        set
        {
            if (value)
            {
                // _fadeInEnqueued lets OnEnable show the popup if activation only takes effect
                // later, for example under an inactive parent.
                if (!gameObject.activeInHierarchy)
                {
                    _fadeInEnqueued = true;
                    gameObject.SetActive(true);
                }
                ShowPopup();
            }
            else
            {
                HidePopup();
            } 
        }
    }

    private void ShowPopup()
    {
        DisableTweens();

        gameObject.SetActive(true);
        TweenPos(TweenInOffset, Vector3.zero);
        // Clears any completion callback, so a slide-in never triggers FadeOutCompleted.
        _posTweener.onFinished.Clear();

        // The deadline counts from the start of the slide-in. At time 10, with HideTimeout 3 and
        // TweenInDuration 0.5, the fade-out starts after 13.5.
        _hideTime = Time.time + HideTimeout + TweenInDuration;
    }

    private void HidePopup()
    {
        DisableTweens();

        gameObject.SetActive(false);
        _fadingOut = false;
    }

    private void FadeOutPopup()
    {
        _fadingOut = true;
        // Reverse of the slide-in, run with the same duration.
        TweenPos(Vector3.zero, TweenInOffset);
        _posTweener.SetOnFinished(FadeOutCompleted);
    }

    private void FadeOutCompleted()
    {
        ViewModel.DisablePopup();
    }

    private void DisableTweens()
    {
        DisableTween(_posTweener);
    }

    private void TweenPos(Vector3 from, Vector3 to)
    {
        PopupBody.transform.localPosition = from;
        _posTweener = TweenPosition.Begin(PopupBody, TweenInDuration, to);
    }

    private void DisableTween(UITweener tweener)
    {
        // Disabling the tween and clearing its callbacks keeps a running tween from reporting
        // completion later.
        if (tweener != null)
        {
            tweener.enabled = false;
            tweener.onFinished.Clear();
        }
    }
}
