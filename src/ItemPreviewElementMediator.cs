/*
 * Shows one entry of a preview list. SetItem fills in the name, the joined extra labels and the
 * icon, then registers the element under the object's type id so it can be found by that id. Clear
 * removes that registration before the element is reused, and a click passes the shown definition
 * to OnItemSelected subscribers.
 */
using System;
using UnityEngine;

/// <summary>
/// One object in a preview list (news items, rewards to come): its icon, name and extra labels.
/// A click reports the object's definition.
/// </summary>
public class ItemPreviewElementMediator : MonoBehaviour, ICarouselItem<DialogPreviewElementsListMediator.PreviewElementItem>
{
	[SerializeField]
	private UIWidget mBackground;

	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mNameLabel;

	[SerializeField]
	private UILabel mInfoLabel;

	private ViewBase.Registrator mRegistrator;
	private ObjectDefinition mDef;

	public event Action<ObjectDefinition> OnItemSelected;

	public void Init(ViewBase.Registrator registrator)
	{
		mRegistrator = registrator;
	}

	public void SetSize(Vector2 size)
	{
		if (mBackground != null && size.x > 0 && size.y > 0)
		{
			mBackground.width = (int)size.x;
			mBackground.height = (int)size.y;
			NGUITools.UpdateWidgetCollider(gameObject);
		}
	}

	/// <summary>
	/// When isOptimizationCall is true, the icon keeps whatever texture it already had; only the
	/// text and the registration change.
	/// </summary>
	public void SetItem(DialogPreviewElementsListMediator.PreviewElementItem item, bool isOptimizationCall = false)
	{
		Clear();
		mDef = item.def;
		mNameLabel.text = mDef.Name;
		if (mInfoLabel != null)
		{
			// Labels are joined one per line, so {"x2", "rare"} shows as two lines; a null list
			// clears the text.
			mInfoLabel.text = item.labels != null ? string.Join("\n", item.labels.ToArray()) : string.Empty;
		}
		if (!isOptimizationCall)
		{
			mIcon.LoadTexture(mDef.IconId, false);
		}
		if (mRegistrator != null)
		{
			mRegistrator.RegisterObject(mDef.TypeId, gameObject);
		}
	}

	public void Clear()
	{
		if (mDef != null && mRegistrator != null)
		{
			mRegistrator.Unregister(mDef.TypeId);
		}
		mDef = null;
	}

	public bool IsVisible(Bounds inBounds, Transform relativeTo)
	{
		// Reports visible whatever the bounds passed in.
		return true;
	}

	/// <summary>
	/// NGUI sends OnClick to the object under the pointer; once Clear has run, nothing is raised.
	/// </summary>
	private void OnClick()
	{
		if (mDef != null && OnItemSelected != null)
		{
			OnItemSelected(mDef);
		}
	}
}
