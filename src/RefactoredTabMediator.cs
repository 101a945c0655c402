/*
 * Drives a single tab widget. It resizes the tab's sprite, shifts the tab sideways, raises its
 * widget depths and fits a box collider to the sprite. When this tab's toggle turns on, it calls a
 * handler. Call SetWidth before InitCollider, because the collider reads the sprite's current
 * size.
 */
using UnityEngine;

using Tools;

public class RefactoredTabMediator : MonoBehaviour {

	[SerializeField]
	private GameObject base_game_object;

	[SerializeField]
	private GameObject select_mark;

	[SerializeField]
	private GameObject label;


    public delegate void OnChangeHandler ();
    public OnChangeHandler onChangeHandler;
    private bool hovered = false;

	public void InitCollider () {
		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (base_game_object.GetComponent<UISprite> ().width, base_game_object.GetComponent<UISprite> ().height, 0);
		// The center is half the size, so the box spans from the origin to the width and height.
		// For example, a 200×40 sprite gives center (100, 20).
		gameObject.GetComponent<BoxCollider> ().center = new Vector3 (base_game_object.GetComponent<UISprite> ().width / 2, base_game_object.GetComponent<UISprite> ().height / 2, 0);
	}

	public void SetLabel (string label) {
		this.label.GetComponent<UILabel> ().text = label;
	}

	public void SetWidth (int width) {
		base_game_object.GetComponent<UISprite> ().width = width;
	}

	public void SetXOffset (int xoffset) {
		// Adds to the current position, so repeated calls accumulate.
		this.transform.localPosition += new Vector3 (xoffset, 0, 0);
	}

	public void AddDepth (int depth) {
        // Applies to every active UIWidget on this object and its children.
        GetComponentsInChildren<UIWidget>().ForEach (w => w.depth += depth);
	}

	public void Select () {

		GetComponent<PatchedUIToggle> ().SetWithoutNotify (true);

	}
	public void SetGroupId (int groupId) {

		GetComponent<PatchedUIToggle> ().group = groupId;
	}
	public void onChange () {
        // The handler runs only when the toggle behind the event turned on, so the previously
        // selected tab turning off raises nothing.
        if (PatchedUIToggle.current.value)
        {
            if (onChangeHandler != null)
            {
                onChangeHandler();
            }
        }
	}
}
