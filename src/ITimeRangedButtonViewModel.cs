/*
 * View model for a timed button: sprites, title, time-left text and colour, label effect,
 * visibility, order, icon, click and invalidate.
 */
using System;
using UnityEngine;

public interface ITimeRangedButtonViewModel : IPropertyChanged, IViewModel, IDisposable
{
	string LayoutSpriteName { get; }

	string BackgroundSpriteName { get; }

	string Title { get; }

	string TimeLeft { get; }

	Color TimeColor { get; }

	UILabel.Effect EffectStyle { get; }
	
	bool IsVisible { get; }

	int Order { get; }

	void OnClick();

	void Invalidate();

	IconInfo IconInfo { get; }
}
