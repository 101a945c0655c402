using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One perk or token bonus on the dragon screen: its icon, short description and value. A click
/// runs onClick (the screen opens the perk info).
/// </summary>
public class ScreenDragonPerkElement : MonoBehaviour
{
	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mDescriptionLabel;

	[SerializeField]
	private UILabel mValueLabel;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public PerkViewInfo Info { get; private set; }

	public void Init(PerkViewInfo info)
	{
		Info = info;
		if (!string.IsNullOrEmpty(info.IconId))
		{
			mIcon.LoadTexture(info.IconId, false);
		}
		string description = !string.IsNullOrEmpty(info.ShortDescription) ? info.ShortDescription : info.Description;
		mDescriptionLabel.text = string.IsNullOrEmpty(description) ? string.Empty : Locale.Instance.GetString(description, info.Value);
		if (mValueLabel != null)
		{
			mValueLabel.text = info.Value.ToString();
		}
	}

	private void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
