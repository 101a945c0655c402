/*
 * Lays out a horizontal list inside an NGUI scroll view. When the content is wider than the panel,
 * it shows left and right arrow buttons that spring the view by one panel width per click.
 * Invalidate recomputes the content bounds and the two scroll limits and stores them in fields
 * that Update and the click handlers read. It also remaps the arrow click events. Start calls it
 * once, and it should be called again after the list content changes.
 */
using UnityEngine;

namespace Assets.Scripts.Gui.Component
{
    class ListScroll : MonoBehaviour
    {
        [SerializeField]
        private Layout _layout;

        [SerializeField]
        private UIScrollView _scrollView;

        [SerializeField]
        private UIButton _arrowLeft;

        [SerializeField]
        private UIButton _arrowRight;

        private float _rightScrollBorder;
        private float _leftScrollBorder;

        private SpringPanel _spring;
        private float _shift;
        private bool _overflowed;
        /// <summary>
        /// Extra distance past each scroll limit that the spring target may reach.
        /// </summary>
        private float _overShift = 5.0f;

        EventMap _eventMap = EventMapManager.Instance.CreateEventMap();

        private void Start()
        {
            Invalidate();
        }

        private void Update()
        {
            if (_overflowed && _arrowLeft != null && _arrowRight != null)
            {
                Vector3 _currentLocalPosition = _scrollView.transform.localPosition;
                // The left arrow stays usable until the view reaches the right limit, and the
                // right arrow until it reaches the left limit.
                _arrowLeft.isEnabled = _currentLocalPosition.x < _rightScrollBorder;
                _arrowRight.isEnabled = _currentLocalPosition.x > _leftScrollBorder;
            }
        }

        public void Invalidate()
        {
            _layout.ResetElements();
            _layout.Reposition(true);

            Bounds _contentBounds = NGUIMath.CalculateRelativeWidgetBounds(_layout.transform);
            UIPanel _scrollViewPanel = _scrollView.GetComponent<UIPanel>();
            Vector2 _panelSize = _scrollViewPanel.GetViewSize();

            _spring = _scrollView.gameObject.GetComponent<SpringPanel>();
            if (_spring == null)
            {
                _spring = _scrollView.gameObject.AddComponent<SpringPanel>();
            }

            // The limits are symmetric around zero. Example: content 800 wide, panel 300, clip
            // softness 10 gives (800 - 300 + 10) * 0.5 = 255, so x runs from -255 to 255.
            _rightScrollBorder = (_contentBounds.size.x - _panelSize.x + _scrollViewPanel.clipSoftness.x) * 0.5f;
            _leftScrollBorder = -_rightScrollBorder;
            _shift = _panelSize.x;

            // This is false when the content fits. The arrows are then hidden and the spring
            // target is left unchanged.
            _overflowed = _panelSize.x < _contentBounds.size.x;

            if (_overflowed)
            {
                _spring.target = (_rightScrollBorder + _overShift) * Vector3.right;
            }

            if (_arrowLeft != null && _arrowRight != null)
            {
                // Clearing old mappings first keeps repeated Invalidate calls from attaching the
                // click handlers more than once.
                _eventMap.UnmapAll();

                NGUITools.SetActive(_arrowLeft.gameObject, _overflowed);
                NGUITools.SetActive(_arrowRight.gameObject, _overflowed);

                if (_overflowed)
                {
                    _eventMap.Map(_arrowLeft.onClick, ArrowLeftOnClick);
                    _eventMap.Map(_arrowRight.onClick, ArrowRightOnClick);
                }
            }
        }

        private void ArrowRightOnClick()
        {
            Vector3 _currentPosition = _scrollView.transform.localPosition;
            // Moves one panel width toward the left limit, clamped to that limit minus the
            // overshoot. Example: x 255, shift 300, left limit -255 gives max(-45, -260) = -45.
            Vector3 _delta = Mathf.Max(_currentPosition.x - _shift, _leftScrollBorder - _overShift) * Vector3.right;

            _spring.target = _delta;
            _spring.enabled = true;
        }

        private void ArrowLeftOnClick()
        {
            Vector3 _currentPosition = _scrollView.transform.localPosition;
            Vector3 _delta = Mathf.Min(_currentPosition.x + _shift, _rightScrollBorder + _overShift) * Vector3.right;

            _spring.target = _delta;
            _spring.enabled = true;
        }

        private void OnDestroy()
        {
            _eventMap.UnmapAll();
        }
    }
}
