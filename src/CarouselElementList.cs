/*
 * Lays out one sprite per element in an element bit mask, in a row or column. The serialized
 * default sprite is reused as the first slot, and further sprites are cloned from its atlas, size
 * and depth as needed. Unused sprites are hidden rather than destroyed, so later calls reuse them.
 * Each shown sprite gets a localized hint, and the hints are unbound on destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
 * Use to display list of elemets as sprites
 */
[ExecuteInEditMode]
public class CarouselElementList : MonoBehaviour {

	[SerializeField]
	public UIGrid.Arrangement mArrangement;

	[SerializeField] private UISprite mDefaultSprite;

	private List<UISprite> mSprites;
	[SerializeField]private Align mAlign = Align.Center;

	public int ElementsGap = 5;

	public void SetElements(int _elements, ElementIconType _iconType) {
		Init();
		List<ElementsDefinition> definitions = ElementsHelper.GetElementsListByMask(_elements);
		// End alignment lays sprites out leftward from zero. Reversing the list therefore keeps
		// the definition order reading left to right.
		if (mAlign == Align.End && mArrangement == UIGrid.Arrangement.Horizontal) {
			definitions.Reverse();
		}
		// Loops over whichever is larger, so new slots are created and extra old slots are hidden.
		// For example, with 2 definitions and 4 sprites, slots 2 and 3 are hidden.
		var SpriteCount = Math.Max(definitions.Count, mSprites.Count);
		for(int i = 0; i < SpriteCount; i++) {
			if(i >= definitions.Count) {
				HideSprite(i);
			} else {
				ShowSprite(i, definitions[i].GetIconByType(_iconType), definitions[i].Name);
			}
		}
		Reposition();
	}

	private void ShowSprite(int _id, string _name, string _hint) {
		UISprite sprite;
		// Slots are filled in index order, so a missing slot is always the next index and gets
		// appended.
		if (mSprites.Count == _id) {
			sprite = CreateSprite(_id, _name);
			mSprites.Add(sprite);
		} else {
			sprite = mSprites[_id];
			sprite.spriteName = _name;
		}
		Disabler.SetActive(sprite, true);

	    // The hint is bound on every show, using the definition's name as the localization
	    // argument.
	    HintManager.Instance.BindHint(sprite, Locale.Instance.GetString("dlf_element", _hint), TextHintData.Align.Auto, null);
	}

	private void HideSprite(int _id) {
		Disabler.SetActive(mSprites[_id], false);
		Disabler.SetActive(mSprites[_id].gameObject, false);
	}

	private UISprite CreateSprite(int _id, string _name) {
		UISprite sprite;
		sprite = NGUITools.AddSprite(gameObject, mDefaultSprite.atlas, _name, int.MaxValue);
		sprite.name = "_asprite_" + GetInstanceID() + " - " + _id;
		sprite.width = mDefaultSprite.width;
		sprite.height = mDefaultSprite.height;
		sprite.depth = mDefaultSprite.depth;
		return sprite;
	}

	private void Reposition() {
		var startPosition = StartPositions;
		var startVector = StartVectors;
		foreach(var sprite in mSprites) {
			if (!Disabler.GetActive(sprite))
				continue;
			sprite.transform.localPosition = startPosition;
			if (mAlign == Align.End) {
				startPosition -= startVector;
			} else {
				startPosition += startVector;
			}
		}
	}

	private Vector3 StartPositions {
		get {
			if (mAlign != Align.Center)
				return Vector3.zero;
			var result = Vector3.zero;
			if (mArrangement == UIGrid.Arrangement.Horizontal) {
				// Integer arithmetic: with width 40, gap 5 and 3 active sprites, ((45)*2 - 5)/2 =
				// 42, so the first sprite starts at x = -42.
				result.x -= ((mDefaultSprite.width + ElementsGap) * (mSprites.Count(s => Disabler.GetActive(s)) - 1) - ElementsGap) / 2;
			} else {
				result.y -= ((mDefaultSprite.height + ElementsGap) * (mSprites.Count(s => Disabler.GetActive(s)) - 1) - ElementsGap) / 2;
			}
			return result;
		}
	}

	private Vector3 StartVectors {
		get {
			var result = Vector3.zero;
			if (mArrangement == UIGrid.Arrangement.Horizontal) {
				result.x = mDefaultSprite.width + ElementsGap;
			} else {
				result.y = mDefaultSprite.height + ElementsGap;
			}
			return result;
		}
	}

	private void OnDestroy() {
		if (mSprites == null)
			return;
		foreach(var sprite in mSprites) {
		    HintManager.Instance.UnbindHint(sprite);
		}
		mSprites.Clear();
	}

	private void Init() {
		if (mSprites != null)
			return;
		if (mDefaultSprite == null)
			DebugLogs.D.LogError("Common", "Wrong prefab settings. Default sprite lost.");
		// The default sprite becomes slot 0. SetElements also calls Init, so it works even if
		// called before Awake.
		mSprites = new List<UISprite> { mDefaultSprite };
	}

	private void Awake() {
		Init();
	}
}
