using UnityEngine;

/// <summary>
/// Button colouring for a whole hierarchy: every widget under the object takes the hover colour
/// while the pointer is over it and the default colour otherwise.
/// </summary>
public class UIDeepButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);

	private void OnHover(bool isOver)
	{
		if (enabled)
		{
			SetColor(isOver ? hover : defaultColor);
		}
	}

	private void OnDisable()
	{
		SetColor(defaultColor);
	}

	private void SetColor(Color color)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.color = color;
		}
	}
}
