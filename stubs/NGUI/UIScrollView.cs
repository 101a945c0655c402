// Stand-in for NGUI's UIScrollView (library not available): scrolls the content under a clipped
// panel by moving the panel's transform and shifting its clip offset back. Drags come through
// Press/Drag (see UIDragScrollView); after a drag the content keeps its momentum, slowing down,
// and is pulled back within the clip region when restrictWithinPanel is set.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	/// <summary>
	/// smoothDragStart and iOSDragEmulation here, and momentumAmount below, are never read in this
	/// stub. NGUI's UIScrollView uses them for the drag start threshold, the resistance past the
	/// edges and the build-up of momentum.
	/// </summary>
	public bool smoothDragStart = true;
	public bool iOSDragEmulation = true;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;
	public float dampenStrength = 9f;
	UIProgressBar mHorizontalScrollBar;
	UIProgressBar mVerticalScrollBar;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	[System.NonSerialized] public Vector3 currentMomentum = Vector3.zero;

	bool mPressed = false;
	bool mDragging = false;
	bool mMoving = false;

	public UIProgressBar horizontalScrollBar
	{
		get { return mHorizontalScrollBar; }
		set { mHorizontalScrollBar = value; }
	}

	public UIProgressBar verticalScrollBar
	{
		get { return mVerticalScrollBar; }
		set { mVerticalScrollBar = value; }
	}

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake()
	{
		if (GetComponent<UIPanel>() == null) gameObject.AddComponent<UIPanel>();
	}

	public bool isDragging { get { return mPressed && mDragging; } }

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	/// <summary>Bounds of the content in the panel's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool shouldMoveHorizontally
	{
		get
		{
			Vector4 clip = ClipRect();
			return bounds.size.x > clip.z;
		}
	}

	public bool shouldMoveVertically
	{
		get
		{
			Vector4 clip = ClipRect();
			return bounds.size.y > clip.w;
		}
	}

	bool shouldMove
	{
		get
		{
			if (!disableDragIfFits) return true;
			return (canMoveHorizontally && shouldMoveHorizontally) || (canMoveVertically && shouldMoveVertically);
		}
	}

	/// <summary>Visible region (centre, size) in the panel's space, less the soft edges.</summary>
	Vector4 ClipRect()
	{
		UIPanel p = panel;
		if (p == null) return Vector4.zero;
		Vector4 clip = p.finalClipRegion;
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			Vector2 soft = p.clipSoftness;
			clip.z -= soft.x * 2f;
			clip.w -= soft.y * 2f;
		}
		return clip;
	}

	/// <summary>Moves the content by the offset, keeping the clip region where it is.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
		UpdateScrollbars();
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		Transform parent = transform.parent;
		Vector3 a = parent != null ? parent.InverseTransformPoint(absolute) : absolute;
		Vector3 b = parent != null ? parent.InverseTransformPoint(Vector3.zero) : Vector3.zero;
		MoveRelative(a - b);
	}

	/// <summary>Puts the content's corner named by contentPivot on the same corner of the clip region.</summary>
	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		DisableSpring();
		MoveRelative(PivotAlignOffset(true, true));
	}

	Vector3 PivotAlignOffset(bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector4 clip = ClipRect();
		Vector2 po = NGUIMath.GetPivotOffset(contentPivot);
		float cx = clip.x - clip.z * 0.5f + clip.z * po.x;
		float cy = clip.y - clip.w * 0.5f + clip.w * po.y;
		float bx = b.min.x + b.size.x * po.x;
		float by = b.min.y + b.size.y * po.y;
		return new Vector3(horizontal && canMoveHorizontally ? cx - bx : 0f, vertical && canMoveVertically ? cy - by : 0f, 0f);
	}

	/// <summary>Offset that brings the content back within the clip region (aligned by contentPivot when it fits).</summary>
	public Vector3 CalculateConstrainOffset()
	{
		Bounds b = bounds;
		Vector4 clip = ClipRect();
		Vector3 align = PivotAlignOffset(true, true);
		Vector3 offset = Vector3.zero;
		float minX = clip.x - clip.z * 0.5f, maxX = clip.x + clip.z * 0.5f;
		float minY = clip.y - clip.w * 0.5f, maxY = clip.y + clip.w * 0.5f;

		if (canMoveHorizontally)
		{
			if (b.size.x <= clip.z) offset.x = align.x;
			else if (b.min.x > minX) offset.x = minX - b.min.x;
			else if (b.max.x < maxX) offset.x = maxX - b.max.x;
		}
		if (canMoveVertically)
		{
			if (b.size.y <= clip.w) offset.y = align.y;
			else if (b.max.y < maxY) offset.y = maxY - b.max.y;
			else if (b.min.y > minY) offset.y = minY - b.min.y;
		}
		return offset;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 offset = CalculateConstrainOffset();
		if (offset.sqrMagnitude <= 0.1f) return false;
		if (instant || dragEffect != DragEffect.MomentumAndSpring)
		{
			MoveRelative(offset);
			currentMomentum = Vector3.zero;
		}
		else
		{
			SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f).onFinished = OnSpringFinished;
		}
		return true;
	}

	void OnSpringFinished()
	{
		if (onStoppedMoving != null) onStoppedMoving();
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>Shows the content position on the scroll bars (value 0 at the start, bar size = visible part).</summary>
	public void UpdateScrollbars() { UpdateScrollbars(true); }

	public void UpdateScrollbars(bool recalculateBounds)
	{
		// The recalculateBounds argument is ignored, and the bounds are measured again from the
		// widgets on every call, whereas NGUI's UIScrollView can reuse bounds it has already
		// calculated.
		if (horizontalScrollBar == null && verticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 clip = ClipRect();
		if (horizontalScrollBar != null && b.size.x > 0f)
		{
			float view = clip.z;
			float hidden = b.size.x - view;
			float left = (clip.x - view * 0.5f) - b.min.x;
			UpdateBar(horizontalScrollBar, view / b.size.x, hidden > 0f ? left / hidden : 0f);
		}
		if (verticalScrollBar != null && b.size.y > 0f)
		{
			float view = clip.w;
			float hidden = b.size.y - view;
			float top = b.max.y - (clip.y + view * 0.5f);
			UpdateBar(verticalScrollBar, view / b.size.y, hidden > 0f ? top / hidden : 0f);
		}
	}

	static void UpdateBar(UIProgressBar bar, float size, float value)
	{
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null) sb.barSize = size;
		bar.value = value;
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			if (!shouldMove) return;
			mPressed = true;
			mDragging = false;
			currentMomentum = Vector3.zero;
			DisableSpring();
		}
		else
		{
			if (!mPressed) return;
			mPressed = false;
			if (restrictWithinPanel) RestrictWithinBounds(false);
			if (mDragging)
			{
				mDragging = false;
				if (onDragFinished != null) onDragFinished();
			}
			if (dragEffect == DragEffect.None) currentMomentum = Vector3.zero;
			mMoving = currentMomentum.sqrMagnitude > 0.0001f;
			if (!mMoving && GetComponent<SpringPanel>() == null && onStoppedMoving != null) onStoppedMoving();
		}
	}

	/// <summary>Moves the content by the dragged amount along the allowed directions.</summary>
	public void Drag(Vector2 delta)
	{
		if (!mPressed || !enabled) return;
		if (!mDragging)
		{
			mDragging = true;
			if (onDragStarted != null) onDragStarted();
		}
		// The raw delta is applied as is, and currentMomentum is replaced by the last step. NGUI's
		// UIScrollView instead projects the touch onto the panel's plane to find the offset, and
		// adds to its momentum scaled by momentumAmount.
		Vector3 offset = Filter(new Vector3(delta.x, delta.y, 0f));
		MoveRelative(offset);
		currentMomentum = offset;
	}

	public void Scroll(float delta)
	{
		if (!enabled || scrollWheelFactor == 0f || !shouldMove) return;
		DisableSpring();
		// The wheel moves the content at once and then snaps it back within bounds. NGUI's
		// UIScrollView adds the delta to a pending scroll that LateUpdate plays out as momentum.
		Vector3 offset = Filter(new Vector3(delta, delta, 0f) * (scrollWheelFactor * 100f));
		MoveRelative(offset);
		if (restrictWithinPanel) RestrictWithinBounds(true);
	}

	Vector3 Filter(Vector3 offset)
	{
		switch (movement)
		{
			case Movement.Horizontal: offset.y = 0f; break;
			case Movement.Vertical: offset.x = 0f; break;
			case Movement.Custom:
				offset.x *= customMovement.x;
				offset.y *= customMovement.y;
				break;
		}
		offset.z = 0f;
		return offset;
	}

	/// <summary>Keeps moving by the momentum left from a drag, slowing down by dampenStrength.</summary>
	void LateUpdate()
	{
		if (mPressed || !mMoving) return;
		float delta = Time.deltaTime;
		MoveRelative(currentMomentum * (delta * 60f));
		currentMomentum = currentMomentum * Mathf.Max(0f, 1f - dampenStrength * delta);
		if (onMomentumMove != null) onMomentumMove();
		if (restrictWithinPanel && CalculateConstrainOffset().sqrMagnitude > 0.1f)
		{
			currentMomentum = Vector3.zero;
			if (dragEffect == DragEffect.MomentumAndSpring) RestrictWithinBounds(false);
		}
		if (currentMomentum.sqrMagnitude < 0.0001f)
		{
			currentMomentum = Vector3.zero;
			mMoving = false;
			if (GetComponent<SpringPanel>() == null || !GetComponent<SpringPanel>().enabled)
			{
				if (onStoppedMoving != null) onStoppedMoving();
			}
		}
	}
}
