/*
 * Shows a guild help popup whose texts and icon are bound from a GuildPopupViewModel, then fades
 * it out and destroys it. On creation a tween waits two seconds, fades the panel alpha to zero
 * over 2.5 seconds and destroys the game object, so an untouched popup lasts about 4.5 seconds.
 * When the view model raises HideAction, that tween is killed and the fade runs at once.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace GuildChat
{
    [PlatformSpecificView(RunPlatform.All, typeof(GuildPopupView),"GuildPopup")]
    public class GuildPopupView : ViewBaseForViewModel<GuildPopupViewModel>
    {
        [SerializeField] private TextureLoaderMediator Icon;
        [SerializeField] private UILabel lblCount;
        [SerializeField] private UILabel lblText;
        private const float _fadeDuratation = 2.5f;
        private const float _delayToHide = 2f;
        private Holoville.HOTween.Tweener _currentTween;
        private string _spriteName;
        private bool _starHide;
        public override ViewType ViewType { get { return ViewType.ChildComponent; } }

        public string Text
        {
            get { return lblText.text; }
            set
            {
                lblText.text = value;
            }
        }

        public string Count
        {
            get { return lblCount.text; }
            set
            {
                lblCount.text = value;
            }
        }

        public string SpriteName
        {
            get { return _spriteName; }
            set
            {
                _spriteName = value;
                // Each new sprite name starts a texture load through the mediator.
                Icon.LoadTexture(value, false);
            }
        }
        public override void OnCreate()
        {
            base.OnCreate();
            // Kept in a field so StarHide can kill it; otherwise two tweens would drive alpha and
            // both would call Destroy.
            _currentTween = HOTween.To(gameObject.GetComponent<UIPanel>(), _fadeDuratation, new TweenParms().Prop("alpha", 0).Delay(_delayToHide).OnComplete(() => Destroy(gameObject)));
        }

        public bool StarHide
        {
            get { return _starHide; }
            set
            {
                _starHide = value;
                // Setting false only stores the value; a fade already running goes on.
                if (!value)
                    return;
                _currentTween.Kill();
                HOTween.To(gameObject.GetComponent<UIPanel>(), _fadeDuratation, new TweenParms().Prop("alpha", 0).OnComplete(() => Destroy(gameObject)));
            }
        }
        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            this.Bind(() => Count, vm => vm.Count);
            this.Bind(() => Text, vm => vm.Text);
            this.Bind(() => SpriteName, vm => vm.SpriteName);
            // Calling Hide on the view model thus becomes an immediate fade-out.
            this.Bind(() => StarHide, vm => vm.HideAction);
        }
    }
}
