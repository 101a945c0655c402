/*
 * Builds a horizontal strip of overlapping tabs. CreateTab instantiates the prefab and puts each
 * new tab in a toggle group keyed by this transform. AddTab parents the tab and registers it under
 * a key. Init lays out all registered tabs, so it runs after every AddTab. SetActiveTabs and
 * DeactivateTab disable colliders and tint tabs gray, and OnDispose detaches the change handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Tools;
public class RefactoredTabsMediator : MonoBehaviour {

	const int TAB_OVERLAP = 16;

	[SerializeField]
	private UnityEngine.Object tab_prefub;

    [SerializeField]
    private GameObject tabs_place_widget;

    [SerializeField]
    private UISprite _tabsSprite;

	private Dictionary<string, RefactoredTabMediator> tabs = new Dictionary<string, RefactoredTabMediator>();
	private int tabCount;
	private int tabsPlaceWidth;
	
	public void AddTab(RefactoredTabMediator tab, string key)
	{
		tabCount++;
		// Dictionary.Add throws on a duplicate key.
		tabs.Add (key, tab);
		tab.gameObject.transform.parent = tabs_place_widget.transform;
		tab.gameObject.transform.localPosition = Vector3.zero;
        tab.gameObject.transform.localScale = Vector3.one;
	}
	public void Init () {
		if (tabCount == 0) {
			return;
		}

		int index = 0;
        tabsPlaceWidth = tabs_place_widget.GetComponent<UIWidget>().width;
		// Widens each tab so neighbours overlap by TAB_OVERLAP and the strip still fills the place
		// widget. For example, 400 wide with 3 tabs gives (400+32)/3 = 144, placed at offsets 0,
		// 128 and 256, so the last tab ends at 400. Integer division truncates any remainder.
		int tabWidth = (tabsPlaceWidth + TAB_OVERLAP * (tabCount - 1)) / tabCount;
		
		// Each tab's position index follows the dictionary's enumeration order.
		foreach (var kvp in tabs)
		{
			tabs[kvp.Key].SetWidth (tabWidth);
			tabs[kvp.Key].SetXOffset (index * (tabWidth - TAB_OVERLAP));
			tabs[kvp.Key].InitCollider ();
            // Raises the tab widgets by the background sprite's depth so they draw above it.
            tabs[kvp.Key].AddDepth(_tabsSprite.depth);
			index++;
		}
	}
    
	public RefactoredTabMediator CreateTab () {
		var tab = (Instantiate (tab_prefub) as GameObject).GetComponent<RefactoredTabMediator>();
		// Every tab made here gets the same instance ID, so they form one toggle group.
		tab.SetGroupId (gameObject.transform.GetInstanceID ());
		return tab;
	}

	public void SelectTab (string key) {
		// An unknown key throws KeyNotFoundException.
		tabs [key].Select ();
	}

    public void SetActiveTabs(IList<string> keys) {
        foreach (var kvp in tabs) {
            bool needActivate = keys.Contains(kvp.Key);
            RefactoredTabMediator tab = kvp.Value;
            // The collider's enabled flag records whether a tab is active, so tabs already in the
            // wanted state are skipped and not re-tinted.
            bool currentActiveState = tab.GetComponent<BoxCollider>().enabled;
            if (currentActiveState == needActivate)
                continue;
            
            tab.GetComponent<BoxCollider>().enabled = needActivate;
            if (!needActivate) {
                var effectHelper = new ColorEffectHelper(tab.gameObject, Color.gray);
                effectHelper.SetColor(null);
            } else {
                var colorEffectMediator = tab.gameObject.GetComponent<ColorEffectElementMediator>();
                // The double negation uses Unity's object truth test, which is false for a missing
                // or destroyed component.
                if (!!colorEffectMediator) {
                    ColorEffectElementMediator.RemoveColorEffect(colorEffectMediator);
                }
            }
        }
    }

    public void DeactivateTab(string key) {
        // Unknown keys are ignored here, unlike in SelectTab.
        if (tabs.ContainsKey(key)) {
            var effectHelper = new ColorEffectHelper(tabs[key].gameObject, Color.gray);
            effectHelper.SetColor(null);
            tabs[key].GetComponent<BoxCollider>().enabled = false;
        }
    }
    
	public void OnDispose () {
		foreach (var kvp in tabs)
		{
			tabs[kvp.Key].onChangeHandler = null;
		}
	}
}
