/*
 * Base for timer buttons. It binds the timer text, layout sprite and visibility from a
 * TimerButtonViewModel and turns each bound value into a change on a serialized NGUI widget.
 * Subclasses call base.PrepareBindings, add their own bindings using the protected properties here
 * as targets, and override OnClick for the button's action. The icon and reward count keep their
 * own backing fields, while the other properties read and write the widgets directly.
 */
using System.Linq.Expressions;
using UnityEngine;


namespace Assets.Scripts.Gui.Dialog
{
    internal abstract class TimerButtonMediatorBase<T> : ViewBaseForViewModel<T>
        where T : TimerButtonViewModel
    {
        #region Fileds

        [SerializeField] protected UILabel _timerLabel;
        [SerializeField] protected UILabel _titleLabel;
        [SerializeField] protected UISprite _iconSprite;
        [SerializeField] protected TextureLoaderMediator _iconLoader;
        [SerializeField] protected UISprite _backgroundSprite;
        [SerializeField] protected UISprite _layoutSprite;
        [SerializeField] protected CounterWidget _tournamentRewardsCounterWidget;

        private IconInfo _iconInfo;
        private int _tournamentRewardCounts;

        #endregion

        protected TimerButtonMediatorBase()
        {
        }

        #region Properties
        
        public override ViewType ViewType
        {
            get { return ViewType.ChildComponent; }
        }
        #endregion

        #region Unity handlers
        /// <summary>
        /// Does nothing here; subclasses override it to act on a click.
        /// </summary>
        public virtual void OnClick()
        {
            
        }
        #endregion

        #region Bindings

        protected override void PrepareBindings()
        {
            Bind(() => TimeLeft, vm => vm.TimeLeft);
            Bind(() => LayoutSpriteName, vm => vm.LayoutSpriteName);
            Bind(() => IsVisible, vm => vm.IsVisible);
        }

        /// <summary>
        /// Visibility is the active flag of the whole GameObject, so hiding it deactivates the
        /// button together with its children.
        /// </summary>
        protected virtual bool IsVisible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }
        protected IconInfo IconInfo
        {
            get { return _iconInfo; }
            set
            {
                // The widgets are switched only when the value differs by !=, so setting the same
                // icon info again does not reload a texture.
                if(_iconInfo!=value)
                {
                    _iconInfo = value;
                    // Exactly one of the loader and the sprite stays active. A texture icon is
                    // loaded by key through the loader; otherwise the key is used as the sprite
                    // name.
                    if (_iconInfo.LoadAsTexture)
                    {
                        // load texture
                        NGUITools.SetActive(_iconLoader.gameObject, true);
                        NGUITools.SetActive(_iconSprite.gameObject, false);
                        _iconLoader.LoadTexture(_iconInfo.IconKey);
                    }
                    else
                    {
                        NGUITools.SetActive(_iconLoader.gameObject, false);
                        NGUITools.SetActive(_iconSprite.gameObject, true);
                        _iconSprite.spriteName = _iconInfo.IconKey;
                    }
                }
            }
        }

        protected Color TimeColor
        {
            get { return _timerLabel.color; }
            set { _timerLabel.color = value; }
        }

        protected UILabel.Effect EffectStyle
        {
            get { return _timerLabel.effectStyle; }
            set { _timerLabel.effectStyle = value; }
        }

        protected string BackgroundSpriteName
        {
            get { return _backgroundSprite.spriteName; }
            set { _backgroundSprite.spriteName = value; }
        }

        protected string LayoutSpriteName
        {
            get { return _layoutSprite.spriteName; }
            set { _layoutSprite.spriteName = value; }
        }
        
        protected string TimeLeft
        {
            get { return _timerLabel.text; }
            set { _timerLabel.text = value; }
        }

        protected string Title
        {
            get { return _titleLabel.text; }
            set { _titleLabel.text = value; }
        }

        public virtual int TournamentRewardCounts
        {
            get { return _tournamentRewardCounts; }
            set
            {
                // The value is stored and pushed to the counter widget through
                // CounterWidget.SetValue on every set, even when it has not changed.
                _tournamentRewardCounts = value;
                CounterWidget.SetValue(_tournamentRewardsCounterWidget, value);
            }
        }
        #endregion
    }
}
