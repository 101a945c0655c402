/*
 * Renders one skill row in the carousel and toggles its selection on click. SetItem binds a shared
 * entry, copies its Selected flag, fills the localized name, requests the icon and shows the
 * element icons. The normal and selected backgrounds are swapped to match the flag. A click writes
 * the new state into the entry itself, so the carousel's cache sees it directly.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class SpellSelectionListElementMediator : MonoBehaviour, ICarouselItem<CarouselItemDataWithContext<DragonSkillListElementData>> {
	#region UnityProperties

	[SerializeField] UITexture mSpellTexture;
	[SerializeField] UILabel mSpellName;
	[SerializeField] UISprite mBackground;
	[SerializeField] UISprite mSelectedBackground;
	[SerializeField] CarouselElementList mElementListManager;
	#endregion

	public event Action<SpellSelectionListElementMediator> OnSelectChanged;
	public DragonSkillListElementData SkillData;
	bool mSelected = false;
	#region UnityCallbacks

	public void OnClick() {
		ToggleSelected();
	}

	private void ToggleSelected() {
		SetSelected(!mSelected);
		if(OnSelectChanged != null) {OnSelectChanged(this);}
	}

	/// <summary>
	/// Keeps mSelected and the shared entry in step; a call with the current value does nothing.
	/// </summary>
	public void SetSelected(bool value) {
		if (value == mSelected) {
			return;
		}
		mSelected = value;
		SkillData.Selected = value;
		ToggleEnable();
	}

	private void ToggleEnable() {
		mBackground.gameObject.SetActive(!SkillData.Selected);
		mSelectedBackground.gameObject.SetActive(SkillData.Selected);
	}

	private void Disalbe() {
		if (mBackground != null) mBackground.gameObject.SetActive(false);
		if (mSelectedBackground != null) mSelectedBackground.gameObject.SetActive(false);
	}

	#endregion

	private void OnSkillIconLoaded(Texture _texture) {
		if (mSpellTexture != null) {
			mSpellTexture.mainTexture = _texture;
		}
	}
	

	#region ICarouselItem implementation

	public void SetItem(CarouselItemDataWithContext<DragonSkillListElementData> item, bool isOptimizationCall = false)
	{
		SkillData = item.Data;
		// Rows are reused for different entries, so the flag is copied from the data; otherwise a
		// click would toggle from the previous entry's state.
		mSelected = SkillData.Selected;
		mSpellName.text = Locale.Instance.GetString(item.Data.mSkillDef.SkillName);
		// The icon is requested from resource storage and applied in OnSkillIconLoaded.
		ResourceStorage.Instance.Get<Texture>(item.Data.mSkillDef.IconId, this, OnSkillIconLoaded, false, true);
		if (mElementListManager != null)
			mElementListManager.SetElements(item.Data.mSkillDef.ElementType, ElementIconType.DragonIcon);
		ToggleEnable();
	}
	

	/// <summary>
	/// Both backgrounds get the width, and the collider is updated so the click area matches.
	/// </summary>
	public void SetWidth(int _width) {
		mBackground.width = _width;
		mSelectedBackground.width = _width;
		NGUITools.UpdateWidgetCollider(gameObject);
	}


	/// <summary>
	/// Hides both backgrounds when the row is cleared.
	/// </summary>
	public void Clear() {
		Disalbe();
	}

	/// <summary>
	/// Always reports itself as visible, whatever the bounds.
	/// </summary>
	public bool IsVisible(Bounds inBounds, Transform relativeTo) {
		return true;
	}
	#endregion
}
