/*
 * Switches between friends tabs so only one tab's content is active at a time. The previous
 * content is suspended and the new one resumed, with a loading indicator shown until the new
 * content reports it has finished resuming. A lock set through SetAutomaticSelection blocks all
 * selection changes until Init clears it. When search is enabled, the search text follows the
 * active tab and changes are forwarded to its content.
 */
using System;
using System.Collections.Generic;


using UnityEngine;

public class FriendsTabGroup : ViewBaseForViewModel<FriendsTabGroupViewModel>
{
	[SerializeField]
	UIToggle[] Buttons;
   
	[SerializeField]
	GameObject Loading;

	[SerializeField]
	private bool SearchEnabled = true;

	[SerializeField]
	SearchWidget Search;

	FriendsTabButton _selected;
	public FriendsTabButton Selected { get { return _selected; } }


	[HideInInspector]
	public List<EventDelegate> onSelected = new List<EventDelegate>();

	void Start()
	{
		if (SearchEnabled)
		{
			Events.Map(Search.onChange, SearchChangeHandler);
		}
	}

	public bool TabSwitchingLocked { get; set; }

	public void Init()
	{
		TabSwitchingLocked = false;   
	}

	/// <summary>
	/// Selects the tab first and then locks if lockSwitching is set, so this selection goes through
	/// and later ones are ignored until Init.
	/// </summary>
	public void SetAutomaticSelection(int tabId, bool lockSwitching = false)
	{
		var _but = Buttons[tabId].GetComponent<FriendsTabButton>();

		SelectionChangeHandler(_but);

		TabSwitchingLocked = lockSwitching;
	}

	public void SelectionChangeHandler(FriendsTabButton tab = null)
	{
		if (TabSwitchingLocked) return;

		// With no tab given, falls back to the first enabled toggle that is on. Reselecting the
		// current tab does nothing.
		var _selected = tab ?? GetSelected();
		if (_selected == null || _selected == this._selected) return;
		if (this._selected != null)
		{
			SuspendContent(this._selected.Content);
		}
		this._selected = _selected;
		ResumeContent(this._selected.Content);
	}

	void SearchChangeHandler()
	{
		_selected.Content.ApplySearch(Search.Text);
	}

	FriendsTabButton GetSelected()
	{
		// Throws if the switched-on toggle has no FriendsTabButton, instead of returning null and
		// being treated as no selection.
		for (int _i = 0; _i < Buttons.Length; _i++)
		{
			if (Buttons[_i].enabled && Buttons[_i].value)
			{
				var _but = Buttons[_i].GetComponent<FriendsTabButton>();
				if (_but != null)
					return _but;
				else
					throw new NullReferenceException("Undefined FriendsTab for " + Buttons[_i]);
			}
		}
        
		return null;
	}

	public void OpenGiftRequestsTab()
	{
    }


	public void SuspendContent(ITabContent content)
	{
		// Unmapping here keeps a late resume completion from a suspended tab from hiding the
		// loading indicator meant for the new one.
		Events.Unmap(content.onResumeComplete, OnContentInit);
		content.Visible = false;
		content.Suspend();
		
	}

	void ResumeContent(ITabContent content)
	{

	    // Restores the search pattern last applied to this content before it is resumed.
	    if(SearchEnabled)Search.Text = content.LastSearchPattern ;			
		Events.Map(content.onResumeComplete, OnContentInit);
		Loading.SetActive(true);
		content.Visible = true;

		content.Resume();
	}

    private void OnContentInit()
    {
        Loading.SetActive(false);
		var core = _selected.Content;
        core.Visible = true;
        Events.Unmap(core.onResumeComplete, OnContentInit);
    }

    public override ViewType ViewType
    {
		get{ return ViewType.ChildComponent; }
    }

	protected override void OnDispose()
	{
		foreach (var _obj in Buttons)
		{
			var _but = _obj.GetComponent<FriendsTabButton>();
			_but.Content.Dispose();
		}

		Search.Dispose();
	}
}
