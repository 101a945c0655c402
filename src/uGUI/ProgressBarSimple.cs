/*
 * Sets a mask's width to a fraction of the bar's width.
 */
using UnityEngine;
using System;

namespace uGUI
{
    public class ProgressBarSimple : MonoBehaviour
    {
        [SerializeField]
        private RectTransform mask;
    
        #region properties
    
        public float Progress
        {
            // For example, 0.25 on a bar 200 wide gives a mask 50 wide.
            set { mask.sizeDelta = new Vector2(value * (transform as RectTransform).sizeDelta.x, mask.sizeDelta.y); }
        }

        #endregion //properties
    }
}
