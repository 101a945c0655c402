/*
 * Forces the NGUI layout components under this object to recompute by enabling them and sending
 * them Update. At play time it runs a set number of passes, one per frame; in the editor it runs
 * two passes every frame. When the play-time count reaches zero, it restores the root panel alpha
 * that Start lowered when _hideUntilRebult is set. Invalidate resets the counter to schedule more
 * passes.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Gui.Dialog.Quest
{
    [ExecuteInEditMode]
    public class LayoutForcer : MonoBehaviour
    {
        [SerializeField]
        private int _iterations = 2;

        [SerializeField]
        private bool _hideUntilRebult = false;

        private UIPanel _rootPanel;

        public void Start()
        {
            if (Application.isPlaying && _hideUntilRebult)
            {
                _rootPanel = GetComponent<UIPanel>();
                if (_rootPanel != null)
                {
                    // Keeps the panel almost invisible until the last layout pass; Rebuilt sets it
                    // back to 1.
                    _rootPanel.alpha = 0.005f;
                }
            }
        }

        public void LateUpdate()
        {
            if (Application.isPlaying)
            {
                if (_iterations > 0)
                {
                    ApplyLayout();
                    --_iterations;

                    // Rebuilt runs once per countdown, on the pass that brings the counter from 1
                    // to 0. A counter set to 0 or below never runs passes and never restores
                    // alpha.
                    if (_iterations == 0)
                    {
                        Rebuilt();
                    }
                }
            }
            else
            {
                for (int i = 0; i < 2; ++i)
                {
                    ApplyLayout();
                }
            }
        }

        private void Rebuilt()
        {
            if (_hideUntilRebult && _rootPanel != null)
            {
                _rootPanel.alpha = 1f;
            }
        }

        public void Invalidate(int iterations)
        {
            _iterations = iterations;
        }

        public void ApplyLayout()
        {
            // Each component list is reversed from the order GetComponentsInChildren returns. The
            // groups run in a fixed order, layouts, then stretches, then anchors, then sprites, so
            // each later group sees the positions set by the earlier ones.
            var layouts = GetComponentsInChildren<Layout>().Reverse().ToList<Layout>();
            foreach (var layout in layouts)
            {
                layout.enabled = true;
                layout.ResetElements();
                layout.SendMessage("Update");
            }

            var stretchs = GetComponentsInChildren<UIStretch>().Reverse().ToList<UIStretch>();
            foreach (var stretch in stretchs)
            {
                stretch.enabled = true;
                stretch.SendMessage("Update");
            }

            var anchors = GetComponentsInChildren<UIAnchor>().Reverse().ToList<UIAnchor>();
            foreach (var anchor in anchors)
            {
                anchor.enabled = true;
                anchor.SendMessage("Update");
            }

            var sprites = GetComponentsInChildren<UISprite>().Reverse().ToList<UISprite>();
            foreach (var sprite in sprites)
            {
                sprite.enabled = true;
                // At play time the sprite is updated through SendMessage; in the editor its public
                // Update is called directly.
                if (Application.isPlaying)
                {
                    sprite.SendMessage("Update");
                }
                else
                {
                    sprite.Update();
                }
            }
        }
    }
}
