/*
 * Start attaches a press handler to the button through NGUI's UIEventListener, so press-down and
 * release each reach the view model as separate calls. PrepareBindings ties three view properties
 * to model values; their setters switch the button's active state, its enabled flag and the cost
 * label's text.
 */
using UnityEngine;

namespace Assets.Scripts.Gui.Screen
{
    /// <summary>
    /// Hold-to-feed button of the dragon screen. Press and release go to FeedViewModel, which
    /// repeats the feed while the button is held; the button and its cost label follow the model.
    /// </summary>
    class FeedView : ViewBaseForViewModel<FeedViewModel>
    {
        [SerializeField]
        private UIButton mFeedButton;

        [SerializeField]
        private UILabel mFeedCostLabel;

        public override ViewType ViewType
        {
            get { return ViewType.ChildComponent; }
        }

        void Start()
        {
            UIEventListener.Get(mFeedButton.gameObject).onPress += OnFeedButtonPress;
        }

        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            // Visibility uses the GameObject's own active flag (activeSelf), so the getter reads
            // back what the setter wrote even when a parent is inactive.
            Bind(() => FeedButtonIsVisible, model => model.FeedButtonIsVisible);
            Bind(() => FeedButtonIsEnabled, model => model.FeedButtonIsEnabled);
            Bind(() => FeedCostText, model => model.FeedCostText);
        }

        private void OnFeedButtonPress(GameObject go, bool pressed)
        {
            // NGUI reports the press with true and the release with false, so the model can begin
            // and end its repeat.
            if (pressed)
                ViewModel.OnFeedButtonPress();
            else
                ViewModel.OnFeedButtonRelease();
        }

        public bool FeedButtonIsVisible
        {
            get { return mFeedButton.gameObject.activeSelf; }
            set { NGUITools.SetActive(mFeedButton.gameObject, value); }
        }

        public bool FeedButtonIsEnabled
        {
            get { return mFeedButton.isEnabled; }
            set { mFeedButton.isEnabled = value; }
        }

        public string FeedCostText
        {
            get { return mFeedCostLabel.text; }
            set { mFeedCostLabel.text = value; }
        }
    }
}
