/*
 * A child widget that shows a reward count, an action button with text, a blocker and a wait
 * timer. The parent dialog sets its properties and listens to Click, which is raised when the
 * button is pressed once Start has mapped it.
 */
using System;
using Garsatia.Gui;
using UnityEngine;

internal class EnergyRestoreWidget : ViewBase
{
	/// <summary>
	/// Starts with an empty handler, so Click() can be invoked without a null check.
	/// </summary>
	public event Action Click = ()=>{ };

	[SerializeField]
	private GameObject _blocker;
	[SerializeField]
	private UILabel _rewardCountLabel;
	[SerializeField]
	private ColoredButton _button;
	[SerializeField]
	private UILabel _timeLabel;

	private int _rewardCount;
	private string _buttonText;
	private bool _isEnabled;
	private double _timeToWait;

	public override ViewType ViewType
	{
		get { return ViewType.ChildComponent; }
	}

	public int RewardCount
	{
		get{ return _rewardCount; }
		set
		{
			_rewardCount = value;
			// A Unity null check skips the label when no reference is assigned, but the value is
			// still stored.
			if (_rewardCountLabel)
				_rewardCountLabel.text = value.ToString();
		}
	}

	public string ButtonText
	{
		get{ return _buttonText; }
		set
		{
			_buttonText = value;
			if (_button)
				_button.Text = value;
		}
	}

	public new void Start()
	{
		Events.Map(_button.onClick, OnClickActionButton);
	}

	public bool IsEnabled
	{
		get { return _isEnabled; }
		set
		{
			_isEnabled = value;
			NGUITools.SetActive(_button.gameObject, value);
			// The blocker and the button are always in opposite active states.
			NGUITools.SetActive(_blocker, !value);
		}
	}

	public double TimeToWait
	{
		get { return _timeToWait; }
		set
		{
			_timeToWait = value;
			// Negative waits display as zero; for example, -3 is formatted as 0.
			double time = (value <= 0) ? 0 : value;
			string timeString = ToolHelper.StringifyTime(time);
			if (_timeLabel)
				_timeLabel.text = timeString;
		}
	}

	private void OnClickActionButton()
	{
		Click();
	}
}
