/*
 * A Unity UI vertical layout group whose vertical pass scales each child's min, preferred and
 * flexible sizes by its local scale. The horizontal axis uses the stock CalcAlongAxis and
 * SetChildrenAlongAxis. Unity calls the Calculate methods before the Set methods, and
 * SetChildrenAlongAxisWithScale reads the totals that CalcAlongAxisWithScale stored.
 */
namespace UnityEngine.UI {
    public class VerticalLayoutGroupExtended : HorizontalOrVerticalLayoutGroup {
        protected VerticalLayoutGroupExtended()
        { }

        public override void CalculateLayoutInputHorizontal() {
            // The base call rebuilds rectChildren, which every later pass here iterates, so it
            // must come first.
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, true);
        }

        public override void CalculateLayoutInputVertical() {
            CalcAlongAxisWithScale(1, true);
        }

        public override void SetLayoutHorizontal() {
            SetChildrenAlongAxis(0, true);
        }

        public override void SetLayoutVertical() {
            SetChildrenAlongAxisWithScale(1, true);
        }

        protected void CalcAlongAxisWithScale(int axis, bool isVertical) {
            float combinedPadding = (axis == 0 ? padding.horizontal : padding.vertical);
            float totalMin = combinedPadding;
            float totalPreferred = combinedPadding;
            float totalFlexible = 0;

            // True when axis runs across the stacking direction: with isVertical true, axis 0
            // gives true and axis 1 gives false.
            bool alongOtherAxis = (isVertical ^ (axis == 1));
            for (int i = 0; i < rectChildren.Count; i++) {
                RectTransform child = rectChildren[i];
                float childScale = axis == 0 ? rectChildren[i].localScale.x : rectChildren[i].localScale.y;
                // E.g. a child with a preferred height of 100 at scale 0.5 counts as 50.
                float min = LayoutUtility.GetMinSize(child, axis) * childScale;
                float preferred = LayoutUtility.GetPreferredSize(child, axis) * childScale;
                float flexible = LayoutUtility.GetFlexibleSize(child, axis) * childScale;

                if (axis == 0 ? childForceExpandWidth : childForceExpandHeight)
                    flexible = Mathf.Max(flexible, 1);

                // Across the stack, the group is as large as its largest child plus padding; along
                // the stack, the sizes add up with one spacing per child.
                if (alongOtherAxis) {
                    totalMin = Mathf.Max(min + combinedPadding, totalMin);
                    totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
                    totalFlexible = Mathf.Max(flexible, totalFlexible);
                }
                else {
                    totalMin += min + spacing;
                    totalPreferred += preferred + spacing;
                    totalFlexible += flexible;
                }
            }

            // The loop added one spacing too many, so it is taken off; e.g. three children of 50
            // with spacing 10 give 150+30-10 = 170. An empty group keeps only the padding.
            if (!alongOtherAxis && rectChildren.Count > 0) {
                totalMin -= spacing;
                totalPreferred -= spacing;
            }
            totalPreferred = Mathf.Max(totalMin, totalPreferred);
            SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
        }

        protected void SetChildrenAlongAxisWithScale(int axis, bool isVertical) {
            float size = rectTransform.rect.size[axis];
            bool alongOtherAxis = (isVertical ^ (axis == 1));
            if (alongOtherAxis) {
                float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);
                for (int i = 0; i < rectChildren.Count; i++) {
                    RectTransform child = rectChildren[i];
                    float min = LayoutUtility.GetMinSize(child, axis);
                    float preferred = LayoutUtility.GetPreferredSize(child, axis);
                    float flexible = LayoutUtility.GetFlexibleSize(child, axis);

                    if (axis == 0 ? childForceExpandWidth : childForceExpandHeight)
                        flexible = Mathf.Max(flexible, 1f);

                    // The child gets innerSize clamped between its min and either the full size,
                    // if flexible, or its preferred size; scale is not applied in this branch.
                    float requiredSpace = Mathf.Clamp(innerSize, min, flexible > 0 ? size : preferred);
                    float startOffset = GetStartOffset(axis, requiredSpace);
                    SetChildAlongAxis(child, axis, startOffset, requiredSpace);
                }
            }
            else {
                float pos = (axis == 0 ? padding.left : padding.top);

                // With no flexible space and a preferred total below size, the stack is placed by
                // the child alignment instead of starting at the top padding.
                if (GetTotalFlexibleSize(axis) == 0 && GetTotalPreferredSize(axis) < size)
                    pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));

                float minMaxLerp = 0;
                // Sets how far children grow from min toward preferred; e.g. a min total of 100,
                // preferred 200 and size 150 give 0.5. Equal totals leave 0 and avoid dividing by
                // zero.
                if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
                    minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));

                float scaleFactor = 0;
                // Space beyond the preferred total is shared by flexible weight; e.g. 60 extra
                // over a flexible total of 3 gives 20 per unit.
                if (size > GetTotalPreferredSize(axis) && GetTotalFlexibleSize(axis) > 0)
                    scaleFactor = (size - GetTotalPreferredSize(axis)) / GetTotalFlexibleSize(axis);

                for (int i = 0; i < rectChildren.Count; i++) {
                    RectTransform child = rectChildren[i];
                    float childScale = axis == 0 ? rectChildren[i].localScale.x : rectChildren[i].localScale.y;

                    float min = LayoutUtility.GetMinSize(child, axis) * childScale;
                    float preferred = LayoutUtility.GetPreferredSize(child, axis) * childScale;
                    float flexible = LayoutUtility.GetFlexibleSize(child, axis) * childScale;

                    if (axis == 0 ? childForceExpandWidth : childForceExpandHeight)
                        flexible = Mathf.Max(flexible, 1f);
                    
                    float childSize = Mathf.Lerp(min, preferred, minMaxLerp);
                    childSize += flexible * scaleFactor;

                    // SetChildAlongAxis sets the unscaled rect, so the scaled size is converted
                    // back; a zero scale gives 0 instead of dividing by zero.
                    float unscaledSize = childScale != 0 ? childSize / childScale : 0;
                    // Shifts the start so the child, which scales about its pivot, begins at pos;
                    // the y pivot is flipped because positions count from the top. E.g. unscaled
                    // 100, scaled 50, pivot 0.5 shifts it by 25.
                    float pivot = axis == 0 ? child.pivot.x : 1f - child.pivot.y;
                    SetChildAlongAxis(child, axis, pos - (unscaledSize - childSize) * pivot, unscaledSize);
                    pos += childSize + spacing;
                }
            }
        }

        /// <summary>
        /// Requests a rebuild every frame, so the children's current scale is used without any
        /// other trigger.
        /// </summary>
        void Update() {
            SetDirty();
        }
    }
}
