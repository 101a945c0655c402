/*
 * A drop-down dialog for a guild list entry. Its button passes the view model's guild info to
 * OnSelect subscribers and then closes, and Init places the dialog beside a target widget.
 */
using System;
using System.Linq;
using Guilds.Models;
using UnityEngine;
using Garsatia.Gui;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(GuildScrollItemDropDownDialogMediator), "GuildScrollItemDropDownDialog")]
public class GuildScrollItemDropDownDialogMediator : DropDownDialogMediatorBase<GuildScrollItemVM>
{
	[SerializeField] protected UIButton ShowButton;

	public event Action<IGuildInfo> OnSelect;

	public void Awake()
	{
		Events.Map(ShowButton.onClick, delegate
		{
			if (OnSelect != null)
			{
				OnSelect(ViewModel.data);
			}
			Close();
		});
	}

	public void Init(UIWidget baseWidget, DropDownSide dropDownSide = DropDownSide.Right,
		ArrowAlign arrowAlign = ArrowAlign.Top)
	{
		// Only the Right side is handled. Other sides leave the position unchanged, and arrowAlign
		// is not read.
		switch (dropDownSide)
		{
			case DropDownSide.Right:
			{
				// Pairs the arrow's left edge at its vertical center with the target's right edge
				// at its center; in NGUI, worldCorners[0] is bottom-left and [2] is top-right. The
				// offset between these points is assigned directly as the world position, with z
				// set to 0.
				var rightTopPoint = new Vector2(BackgroundArrow.worldCorners[0].x, BackgroundArrow.worldCenter.y);
				var targetRightPoint = new Vector2(baseWidget.worldCorners[2].x, baseWidget.worldCenter.y);
				var offset = targetRightPoint - rightTopPoint;
				transform.position = new Vector3(offset.x, offset.y, 0f);
			}
				break;
		}
	}
}

public class GuildScrollItemVM : DropDownDialogViewModel
{
	/// <summary>
	/// The guild info handed to OnSelect subscribers when the button is clicked.
	/// </summary>
	public Guilds.Models.IGuildInfo data;

	public GuildScrollItemVM(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}
}
