/*
 * Shows a vertically scrolling list of skills in which several can be selected, and remembers
 * those selections across reloads. Init merges the incoming entries into a cache keyed by skill
 * name, and the list displays the cached entry for each incoming name. A skill's Selected flag
 * therefore survives a reload unless needReset clears the cache. Rows made by
 * CreateElementMediator write their selection straight into the shared entries, which
 * GetSelectedItem collects.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class DLFSkillsMultiSelectCarousel : MonoBehaviour, IDisposable, ICarouselItemFactory<CarouselItemDataWithContext<DragonSkillListElementData>> {
	[SerializeField] UIGrid mGrid;
	[SerializeField] UIPanel mPanel;
	[SerializeField] GameObject mElementPrefab;
	/// <summary>
	/// Only the x value is used, as the row width of 284.
	/// </summary>
	Vector2 mSize = new Vector2(284.0f, 480.0f);
	bool mIsRankLabelVisible = false;
	public DragonSkillListElementData mSelectedElement {get;private set;} 
	CarouselHandler<CarouselItemDataWithContext<DragonSkillListElementData>> mCarousel;
	ViewBase.Registrator mRegistrator;
	/// <summary>
	/// GetSelectedItem refills and returns this same list on every call.
	/// </summary>
	public List<DragonSkillListElementData> mAddedSkills = new List<DragonSkillListElementData>();
	/// <summary>
	/// Cache keyed by SkillName; its entries outlive a reload without reset.
	/// </summary>
	public Dictionary<string, DragonSkillListElementData> mTempSkilslist = new Dictionary<string, DragonSkillListElementData>();

	public event Action<DragonSelectionListMediator> OnElementSelectChanged;

	public CarouselHandler<CarouselItemDataWithContext<DragonSkillListElementData>> CarouselHandler {
		get { return mCarousel; }
	}

	/// <summary>
	/// The carousel uses this object as its row factory, scrolls vertically and runs in reverse
	/// direction.
	/// </summary>
	void Awake() {
		mCarousel = new CarouselHandler<CarouselItemDataWithContext<DragonSkillListElementData>>(mPanel.GetComponent<UIScrollView>(), mGrid, this,true,true);
		mCarousel.ScrollType = ScrollType.Vertical;
		mCarousel.UsePrefabOptimization = true;
		mCarousel.ReverseDirection = true;
	}

    /// <summary>
    /// Clearing the reference makes a second call, through Dispose or destruction, do nothing.
    /// </summary>
    private void OnDestroy() {
	    if(mCarousel != null) {
		    mCarousel.Dispose();
		    mCarousel = null;
	    }
	}

    #region IDisposable implementation

    public void Dispose() {
    	OnDestroy();
    }

    #endregion


	/// <summary>
	/// Each incoming skill name maps to exactly one cached entry, so the item array is filled
	/// completely. The items follow the cache's enumeration order rather than the input order.
	/// </summary>
	public void Init(DragonSkillListElementData[] dragons, int showIndex = 0, bool selectFirstAvailable = false, bool needReset = false)
	{
		int j = 0;
		if (needReset)
		{
			mTempSkilslist.Clear();
		}
		for (int i = 0; i < dragons.Length; i++)
		{
			if (!mTempSkilslist.ContainsKey(dragons[i].mSkillDef.SkillName))
			{
				mTempSkilslist.Add(dragons[i].mSkillDef.SkillName, dragons[i]);
			}
		}
		DebugLogs.D.LogWarning("Common", "СКИЛОВ: " + mTempSkilslist.Count);
		var items = new CarouselItemDataWithContext<DragonSkillListElementData>[dragons.Length];

		foreach(var tmpSkill in mTempSkilslist.Values)
		{
			for (int i = 0; i < dragons.Length; i++)
			{
				if (tmpSkill.mSkillDef.SkillName == dragons[i].mSkillDef.SkillName)
				{
					items[j] = new CarouselItemDataWithContext<DragonSkillListElementData>(tmpSkill);
					j++;
				}
			}
		}
		// Marks the first displayed entry as selected when asked, which also sets it in the cache.
		if (selectFirstAvailable && items.Length > 0 && items[0] != null)
			items[0].Data.Selected = true;
		mCarousel.SetItems(items, true);
		mCarousel.GotoElement(showIndex, 0, 0);
	}
	
	/// <summary>
	/// Reads every cached entry, including ones absent from the current list, so skills checked
	/// before a filter or level change still count.
	/// </summary>
	public List<DragonSkillListElementData> GetSelectedItem() {
		mAddedSkills.Clear();
		foreach(var skill in mTempSkilslist.Values)
		{
			if (skill.Selected)
			{
				mAddedSkills.Add(skill);
			}
		}
		DebugLogs.D.LogWarning("Common", "УСТАНОВЛЕНО СКИЛОВ: " + mAddedSkills.Count);
		return mAddedSkills;
	}

	private void OnItemSelect(SpellSelectionListElementMediator _item) {
	}	

	#region ICarouselItemCreator implementation

	/// <summary>
	/// Creates a row from the given prefab or the default one, sets its width and subscribes to its
	/// selection event.
	/// </summary>
	public ICarouselItem<CarouselItemDataWithContext<DragonSkillListElementData>> CreateElementMediator(GameObject parent, CarouselItemDataWithContext<DragonSkillListElementData> item, GameObject pref = null) {
		var elem = NGUITools.AddChild(parent, pref ?? mElementPrefab).GetComponent<SpellSelectionListElementMediator>();
        elem.SetWidth((int)mSize.x);
		elem.OnSelectChanged += OnItemSelect;
		return elem;
	}

	#endregion
}
