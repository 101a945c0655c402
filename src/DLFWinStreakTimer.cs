/*
 * Counts down the time until the current win streak expires, updating a label about once per
 * second, and clears the streak when the time runs out.
 */
using UnityEngine;
using Garsatia.Core;


public class DLFWinStreakTimer : MonoBehaviour
{
	public event System.Action OnWinStreakReset;
	
	[SerializeField] UILabel mLabel;
	
	float dt;

	protected void Start()
	{
		dt=0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With no player, no tournament, or a zero streak, nothing ticks.
		if (Locator.Player == null || Locator.Player.Tournament == null || Locator.Player.Tournament.Model.WinningStreakCount == 0) 
		{
			return;
		}
		
		dt+=Time.deltaTime;
		
		// Time accumulates until one second has passed and is then zeroed. The check below lets
		// only that frame continue, which limits the work to roughly once per second.
		if(dt>=1f)
		{
			dt = 0;
		}
		
		if(dt!=0)
		{
			return;
		}
		
		// Expiry is the last victory plus the streak period. Zero or less means the streak has
		// lapsed.
		double time = (Locator.Player.Tournament.Model.LastVictoryTimeStamp + Locator.Player.Tournament.Config.WinStreakPeriodMS - TimeProvider.Instance.GetTime());
		if(time<=0)
		{
			if(Locator.Player.Tournament.Model.WinningStreakCount>0)
			{
				mLabel.text = "0";
				// Clears the count and the collected streak rewards, then notifies subscribers
				// such as the tournament tab so they can redraw.
				Locator.Player.Tournament.Model.WinningStreakCount = 0;
				Locator.Player.Tournament.Model.collectedWinStreakRewards.Clear();

				if(OnWinStreakReset != null)
				{
					OnWinStreakReset();
				}
			}
			return;
		}
		
		mLabel.text = ToolHelper.StringifyTime(time,ToolHelper.SHORT_TIME_SCHEMA,(int)ToolHelper.SHORT_TIME_ACCURANCE.SECONDS);
	}
}
