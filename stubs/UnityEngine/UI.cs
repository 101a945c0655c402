// Stand-in for UnityEngine.UI and UnityEngine.EventSystems (engine not available): graphics keep their
// values (text, colour, sprite, texture); Button runs its onClick listeners when clicked; layout groups lay
// their RectTransform children out at LateUpdate after SetDirty, as the engine's layout rebuild does.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Layout groups collect their active RectTransform children. They then work one axis at a
	/// time: they total the child sizes into their own min, preferred and flexible values, and
	/// share their rect among the children from min toward preferred, then by flexible weight.
	/// </summary>
	public class BaseEventData
	{
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// This interface is internal here and has only the six size readings; Unity's public
	/// ILayoutElement also has layoutPriority and the two CalculateLayoutInput methods.
	/// </summary>
	internal interface ILayoutElement
	{
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
	}

	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		public RectTransform rectTransform { get { return gameObject.UseRectTransform(); } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		/// <summary>
		/// The body is empty here; in Unity, deselecting updates the selectable's visual state.
		/// </summary>
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	// A uGUI toggle: setting isOn raises onValueChanged when the value changes.
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool value;

		public ToggleEvent onValueChanged { get; } = new ToggleEvent();

		public bool isOn
		{
			get { return value; }
			set
			{
				if (this.value == value) return;
				this.value = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// A click as the pointer would deliver it: only an active, interactable button reacts.
		public void Press()
		{
			// Unity's Button has no Press method; it reacts through OnPointerClick and OnSubmit.
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}

	public static class LayoutUtility
	{
		static float Get(RectTransform rect, System.Func<ILayoutElement, float> read)
		{
			float best = 0f;
			// Every active element counts with its largest value; Unity compares only elements of
			// the highest layoutPriority.
			foreach (Component c in rect.GetComponents(typeof(ILayoutElement)))
			{
				if (c is Behaviour b && !b.isActiveAndEnabled) continue;
				best = Mathf.Max(best, read((ILayoutElement)c));
			}
			return best;
		}

		public static float GetMinSize(RectTransform rect, int axis)
		{
			return axis == 0 ? Get(rect, e => e.minWidth) : Get(rect, e => e.minHeight);
		}

		public static float GetPreferredSize(RectTransform rect, int axis)
		{
			return Mathf.Max(GetMinSize(rect, axis), axis == 0 ? Get(rect, e => e.preferredWidth) : Get(rect, e => e.preferredHeight));
		}

		public static float GetFlexibleSize(RectTransform rect, int axis)
		{
			return axis == 0 ? Get(rect, e => e.flexibleWidth) : Get(rect, e => e.flexibleHeight);
		}
	}

	public abstract class LayoutGroup : UIBehaviour, ILayoutElement
	{
		readonly List<RectTransform> children = new List<RectTransform>();
		Vector2 totalMin, totalPreferred, totalFlexible;
		bool dirty = true;

		public RectOffset padding { get; set; } = new RectOffset();

		protected RectTransform rectTransform { get { return gameObject.UseRectTransform(); } }

		protected List<RectTransform> rectChildren { get { return children; } }

		public virtual void CalculateLayoutInputHorizontal()
		{
			// A child with an ILayoutIgnorer that asks to be ignored still counts here, unlike in
			// Unity.
			children.Clear();
			foreach (Transform t in rectTransform)
				if (t is RectTransform rt && t.gameObject.activeInHierarchy) children.Add(rt);
		}

		public abstract void CalculateLayoutInputVertical();
		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		float ILayoutElement.minWidth { get { return totalMin.x; } }
		float ILayoutElement.preferredWidth { get { return totalPreferred.x; } }
		float ILayoutElement.flexibleWidth { get { return totalFlexible.x; } }
		float ILayoutElement.minHeight { get { return totalMin.y; } }
		float ILayoutElement.preferredHeight { get { return totalPreferred.y; } }
		float ILayoutElement.flexibleHeight { get { return totalFlexible.y; } }

		protected float GetTotalMinSize(int axis) { return totalMin[axis]; }
		protected float GetTotalPreferredSize(int axis) { return totalPreferred[axis]; }
		protected float GetTotalFlexibleSize(int axis) { return totalFlexible[axis]; }

		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			// Children are aligned to the upper left: the surplus space stays after them.
			return axis == 0 ? padding.left : padding.top;
		}

		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			if (rect == null) return;
			rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
		}

		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
		{
			this.totalMin[axis] = totalMin;
			this.totalPreferred[axis] = totalPreferred;
			this.totalFlexible[axis] = totalFlexible;
		}

		protected void SetDirty() { dirty = true; }

		void OnEnable() { dirty = true; }

		void LateUpdate()
		{
			if (!dirty) return;
			dirty = false;
			CalculateLayoutInputHorizontal();
			SetLayoutHorizontal();
			CalculateLayoutInputVertical();
			SetLayoutVertical();
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;

		protected void CalcAlongAxis(int axis, bool isVertical)
		{
			float combinedPadding = axis == 0 ? padding.horizontal : padding.vertical;
			float totalMin = combinedPadding, totalPreferred = combinedPadding, totalFlexible = 0f;
			bool alongOtherAxis = isVertical ^ (axis == 1);
			foreach (RectTransform child in rectChildren)
			{
				float min = LayoutUtility.GetMinSize(child, axis);
				float preferred = LayoutUtility.GetPreferredSize(child, axis);
				float flexible = LayoutUtility.GetFlexibleSize(child, axis);
				if (axis == 0 ? childForceExpandWidth : childForceExpandHeight) flexible = Mathf.Max(flexible, 1f);
				if (alongOtherAxis)
				{
					totalMin = Mathf.Max(min + combinedPadding, totalMin);
					totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
					totalFlexible = Mathf.Max(flexible, totalFlexible);
				}
				else
				{
					totalMin += min + spacing;
					totalPreferred += preferred + spacing;
					totalFlexible += flexible;
				}
			}
			if (!alongOtherAxis && rectChildren.Count > 0)
			{
				totalMin -= spacing;
				totalPreferred -= spacing;
			}
			totalPreferred = Mathf.Max(totalMin, totalPreferred);
			SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
		}

		/// <summary>
		/// Children are always resized, as in Unity with childControlWidth and childControlHeight
		/// on; those options are not offered here.
		/// </summary>
		protected void SetChildrenAlongAxis(int axis, bool isVertical)
		{
			float size = rectTransform.rect.size[axis];
			bool alongOtherAxis = isVertical ^ (axis == 1);
			if (alongOtherAxis)
			{
				float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);
				foreach (RectTransform child in rectChildren)
				{
					float min = LayoutUtility.GetMinSize(child, axis);
					float preferred = LayoutUtility.GetPreferredSize(child, axis);
					float flexible = LayoutUtility.GetFlexibleSize(child, axis);
					if (axis == 0 ? childForceExpandWidth : childForceExpandHeight) flexible = Mathf.Max(flexible, 1f);
					float required = Mathf.Clamp(innerSize, min, flexible > 0f ? size : preferred);
					SetChildAlongAxis(child, axis, GetStartOffset(axis, required), required);
				}
				return;
			}
			float pos = axis == 0 ? padding.left : padding.top;
			if (GetTotalFlexibleSize(axis) == 0f && GetTotalPreferredSize(axis) < size)
				pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? padding.horizontal : padding.vertical));
			float minMaxLerp = 0f;
			if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
				minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));
			float itemFlexibleMultiplier = 0f;
			if (size > GetTotalPreferredSize(axis) && GetTotalFlexibleSize(axis) > 0f)
				itemFlexibleMultiplier = (size - GetTotalPreferredSize(axis)) / GetTotalFlexibleSize(axis);
			foreach (RectTransform child in rectChildren)
			{
				float min = LayoutUtility.GetMinSize(child, axis);
				float preferred = LayoutUtility.GetPreferredSize(child, axis);
				float flexible = LayoutUtility.GetFlexibleSize(child, axis);
				if (axis == 0 ? childForceExpandWidth : childForceExpandHeight) flexible = Mathf.Max(flexible, 1f);
				float childSize = Mathf.Lerp(min, preferred, minMaxLerp) + flexible * itemFlexibleMultiplier;
				SetChildAlongAxis(child, axis, pos, childSize);
				pos += childSize + spacing;
			}
		}
	}
}
