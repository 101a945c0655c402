/*
 * Wraps a text input with a clear button and raises its own onChange list only when the input text
 * differs from the last value it recorded.
 */
using System;
using System.Collections.Generic;
using Garsatia.Gui;
using UnityEngine;

public class SearchWidget : MonoBehaviour, IDisposable
{
	[SerializeField]
	private UIInput Input;

	[SerializeField]
	private UIButton CancelSearch;

	private string mText;

	/// <summary>
	/// Created together with the field so Start can map into it; Dispose unmaps everything and
	/// drops the map.
	/// </summary>
	private EventMap mEvents = EventMapManager.Instance.CreateEventMap();

	[HideInInspector]
	public List<EventDelegate> onChange = new List<EventDelegate>();

	void Start()
	{
		mEvents.Map(CancelSearch.onClick, CleanupSearch);
		mEvents.Map(Input.onChange, InputChangeHandler);
	}

	void InputChangeHandler()
	{
		// When onChange holds no valid delegate, mText is not updated, so Text can differ from the
		// input's current value.
		if(mText != Input.value && EventDelegate.IsValid(onChange))
		{
			mText = Input.value;
			EventDelegate.Execute(onChange);
		}
	}

	public void CleanupSearch()
	{
		Input.value = string.Empty;
	}

	public string Text
	{
		get { return mText; }
		// The setter writes to the input, while the getter returns mText, which only the change
		// handler updates.
		set { Input.value = value; }
	}

	public void Dispose()
	{
		mEvents.UnmapAll();
		mEvents = null;
	}
}
