/*
 * Label holder for win-streak info. Each property setter stores the value and then, if its label
 * is assigned, writes a localized caption with the value inserted.
 */
using System;
using Garsatia.Gui;
using UnityEngine;

public class DLFWinStreakElementMediator : MonoBehaviour 
{
	[SerializeField] UILabel mLabelWSInfo;
	[SerializeField] UILabel mLabelWSTimeLeft;
	int mWSCount;
	TimeSpan mWSTimeleft=TimeSpan.Zero;

	public int WSCount
	{
		get{ return mWSCount; }
		set
		{
			mWSCount=value;
			if(mLabelWSInfo==null){return;}
			mLabelWSInfo.text=String.Format(Locale.Instance.GetString("dlf_winstreak_count_caption"),mWSCount);
		}
	}
	
	public TimeSpan WSTimeleft
	{
		get{ return mWSTimeleft; }
		set
		{
			mWSTimeleft=value;
			if(mLabelWSTimeLeft==null){return;}
			// Formats the remaining time from its total milliseconds, down to seconds, before
			// placing it in the caption.
			var timeLeftText=ToolHelper.StringifyTime(mWSTimeleft.TotalMilliseconds,ToolHelper.SHORT_TIME_SCHEMA,(int)ToolHelper.SHORT_TIME_ACCURANCE.SECONDS);
			mLabelWSTimeLeft.text=String.Format(Locale.Instance.GetString("dlf_winstreak_timeleft_caption"),timeLeftText);
		}
	}

	void OnDestroy()
	{
	}
	
}
