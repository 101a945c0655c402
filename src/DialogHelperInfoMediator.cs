using System.Collections.Generic;
using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;

/// <summary>
/// The "?" help dialog: a title and a localized description shown line by line. A line written
/// as "icon#value-description" is shown as an icon with a value beside its description.
/// </summary>
[PlatformSpecificView(RunPlatform.All, typeof(DialogHelperInfoMediator), "DialogHelperInfo")]
public class DialogHelperInfoMediator : ViewBase
{
	[SerializeField]
	private UIButton CrossCloseButton;

	[SerializeField]
	private UILabel mTitleLabel;

	[SerializeField]
	private DialogHelperItemCarouselMediator mItemsCarousel;

	public override ViewType ViewType
	{
		get { return ViewType.Dialog; }
	}

	public override void OnCreate()
	{
		base.OnCreate();
		Events.Map(CrossCloseButton.onClick, Close);
	}

	public void Init(string descriptionLocale, string titleLocale)
	{
		mTitleLabel.text = Locale.Instance.GetString(titleLocale);
		string description = Locale.Instance.GetString(descriptionLocale);
		var lines = new List<string>();
		foreach (var line in description.Split('\n'))
		{
			if (line.Trim().Length > 0)
			{
				lines.Add(line.Trim());
			}
		}
		var items = new List<HelperItemData>();
		for (int i = 0; i < lines.Count; i++)
		{
			string line = lines[i];
			int dash = line.IndexOf('-');
			bool isFrame = dash > 0 && line.IndexOf('#') >= 0 && line.IndexOf('#') < dash;
			items.Add(new HelperItemData(line, isFrame ? HelperInfoItemState.SubFrame : HelperInfoItemState.Simple, i < lines.Count - 1));
		}
		mItemsCarousel.UpdateItems(items);
	}
}
