/*
 * On Awake, including in edit mode, gives the sibling UIButton a white hover colour and a
 * light-grey pressed colour. If there is no UIButtonScale, it adds one that grows 5% on hover with
 * no transition.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[ExecuteInEditMode]
/// <summary>
/// Represents an enhanced UIButton with hover and push colors and buttonScale.
/// </summary>
public class StandartButton : MonoBehaviour 
{
	public StandartButton()
	{
	}

	[SerializeField]
	private UIButton target;

	void Awake()
	{
		// A stored target means this setup has already run.
		if(target != null) return;
		target = gameObject.GetComponent<UIButton>();
		target.hover = Color.white;
		target.pressed = new Color32(225, 225, 225, 255);
		bool hasScale = gameObject.GetComponent<UIButtonScale>() != null;
		if(!hasScale)
		{
			AddButtonScale();
		}
	}

	private void AddButtonScale()
	{
		var scale = gameObject.AddComponent<UIButtonScale>();
		scale.hover = new Vector3(1.05f, 1.05f, 1.05f);
		scale.pressed = new Vector3(1, 1, 1);
		scale.duration = 0.0f;
	}
}
