/*
 * Drives an NGUI widget from an ArchipelagoViewModel. Bindings push view-model values into
 * properties that show or hide child objects, show up to three stars and turn click handling on or
 * off. Start localizes the soon label before asking the view model to push its bindings. A click
 * goes to the view model's GotoArchipelag.
 */
using System;
using UnityEngine;


public class ArchipelagoMediator : ViewBaseForViewModel<ArchipelagoViewModel> {
	[SerializeField] Layout starsLayout;
	[SerializeField] UILabel soonLabel;
	[SerializeField] GameObject noPlace;
	[SerializeField] GameObject arrow;
	public const string RENDER_TEXTURE_NAME = "DialogSelectDragonsTeamRenderTexture";
	int shownStars;

	public ArchipelagoMediator() {
	}

	void Start() {
		if (soonLabel == null) {
			throw new NullReferenceException("soonLabel");
		}
		soonLabel.text = Locale.Get("soon");
		ViewModel.UpdateBindings();
	}

	void OnClick() {
		ViewModel.GotoArchipelag();
	}

	protected override void PrepareBindings() {
		Bind(() => Visible, vm => vm.IsVisible);
		Bind(() => VisibleSoonLabel, vm => vm.IsVisibleSoonLabel);
		Bind(() => VisibleStars, vm => vm.IsVisibleStars);
		Bind(() => VisibleNoPlace, vm => vm.ShowNoPlaceLabel);
		Bind(() => VisibleAvailableSpaceArrow, vm => vm.ShowAvailableSpaceArrow);
		Bind(() => SelectArchipelag, vm => vm.IsTransferMode);
		Bind(() => ShowStars, vm => vm.StarsCount);
	}

	public int ShowStars {
		get { return shownStars; }
		// Shows the first value star elements and hides the rest, e.g. a value of 2 shows elements
		// 0 and 1. Values of 3 or more show all three, and starsLayout must hold at least three
		// elements.
		set {
			shownStars = value;
			for (Int32 i = 0; i < 3; i++) {
				NGUITools.SetActive(starsLayout.Elements[i].gameObject, i < value);
			}
			starsLayout.Reposition();
		}
	}
	public bool VisibleAvailableSpaceArrow {
		get {
			return arrow.activeInHierarchy;
		}
		set {
			NGUITools.SetActive(arrow, value);
		}
	}
	public bool VisibleNoPlace {
		get {
			return noPlace.activeInHierarchy;
		}
		set {
			NGUITools.SetActive(noPlace, value);
		}
	}
	public bool VisibleStars {
		get {
			return starsLayout.gameObject.activeInHierarchy;
		}
		set {
			NGUITools.SetActive(starsLayout.gameObject, value);
		}
	}
	public bool VisibleSoonLabel {
		get {
			return soonLabel.gameObject.activeInHierarchy;
		}
		set {
			NGUITools.SetActive(soonLabel.gameObject, value);
		}
	}
	public bool Visible {
		get {
			return gameObject.activeInHierarchy;
		}
		set {
			NGUITools.SetActive(gameObject, value);
		}
	}
	/// <summary>
	/// The widget, the color effect and the collider are switched together, while the getter reads
	/// only the collider.
	/// </summary>
	bool SelectArchipelag {
		get { return GetComponent<Collider>().enabled; }
		set {
			GetComponent<UIWidget>().enabled = value;
			GetComponent<UIDeepButtonColor>().enabled = value;
			GetComponent<Collider>().enabled = value;
		}
	}
	public override ViewType ViewType {
		get { return ViewType.ChildComponent; }
	}
}
