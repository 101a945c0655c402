/*
 * Prefixes the description with spaces sized to the name label's width, so the description's first
 * line starts after the name. GetHeight returns the description label's height, which
 * DLFScreenSkillParamsMediator uses to stack the groups.
 */
using System.Text;
using UnityEngine;

public class SkillLabelGroupMediator : ViewBase
{
	[SerializeField]
	private UILabel label;

	[SerializeField]
	private UILabel description;

	public override ViewType ViewType
	{
		get
		{
			return ViewType.ChildComponent;
		}
	}

	public int GetHeight()
	{
		return description.height;
	}

	public void SetNameAndDescription(string name, string description)
	{
		label.text = name;
		int width = label.width;
		float pixelsPerSpace = 5f;
		StringBuilder stringBuilder = new StringBuilder();
		// width / pixelsPerSpace is float division, so a 52-pixel label gets 11 spaces.
		for (int i = 0; i < width / pixelsPerSpace; i++)
		{
			stringBuilder.Append(' ');
		}
		this.description.text = stringBuilder.ToString() + description;
	}
}
