/*
 * Displays an info button driven by an InfoIconViewModel. OnCreate routes the button's click to
 * OnClick, and PrepareBindings ties the view's IconKey, IsEnabled and Hint to the model's
 * properties of the same names. When a bound value changes, the matching setter updates the
 * button's sprites, its visibility or its hover hint. A click asks the info dialog service to show
 * the model's Description next to this game object.
 */
using UnityEngine;

namespace Assets.Scripts.Gui.Screen.Market
{
    class InfoIcon : ViewBaseForViewModel<InfoIconViewModel>
    {
        [SerializeField] private UIButton _button;
        private string _iconKey;
        private bool _isEnabled;
        private string _hint;
        public override ViewType ViewType { get { return ViewType.ChildComponent; } }

        private string IconKey
        {
            get { return _iconKey; }
            set
            {
                _iconKey = value;
                // Every button state gets the same sprite, so the image does not switch on hover
                // or press. The tween target's sprite is also set directly, so the new image shows
                // without waiting for a state change. A null key from the model is passed through
                // as it is.
                _button.normalSprite = value;
                _button.hoverSprite = value;
                _button.disabledSprite = value;
                _button.pressedSprite = value;
                var spriteToChange = _button.tweenTarget.GetComponent<UISprite>();
                if (spriteToChange != null)
                {
                    spriteToChange.spriteName = value;
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                // Turning off the whole button object hides the icon, and an inactive object gets
                // no clicks.
                _button.gameObject.SetActive(value);
            }
        }

        private string Hint
        {
            get { return _hint; }
            set
            {
                _hint = value;
                if (_button == null)
                    return;
                // The old hint is removed first, so a new value replaces it instead of adding a
                // second one. A null hint leaves no hint bound.
                HintManager.Instance.UnbindHint(_button);
                if (value != null)
                {
                    HintManager.Instance.BindHint(_button, value);
                }
            }
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Events.Map(_button.onClick, OnClick);
        }

        protected override void PrepareBindings()
        {
            Bind(() => IconKey, vm => vm.IconKey);
            Bind(() => IsEnabled, vm => vm.IsEnabled);
            Bind(() => Hint, vm => vm.Hint);
        }

        private void OnClick()
        {
            Use<Dialog.IInfoDialogService>().ShowInfoDialog(ViewModel.Description, this.gameObject);
        }
    }


}
