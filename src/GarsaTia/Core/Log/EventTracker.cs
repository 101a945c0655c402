/*
 * Fans each gameplay milestone (launch, tutorial, level up, checkout, payment, quest completion)
 * out to the analytics paths. Every public Send method uses SendEvent or SendAdxEvent with fixed
 * event names, and the milestone methods other than SendQuestCompleted also notify the
 * IEventTrackerLogger list built by Init. Init must run before any method that forwards to
 * loggers, because the list is null until then. SendEvent also fetches the current Android
 * activity through UnityPlayer and puts it ahead of the arguments, logging and swallowing any
 * exception.
 */
using System.Collections.Generic;
using UnityEngine;


namespace  Garsatia.Core.Log
{
	public static class EventTracker
	{
		#region Constances

		private const string ADX_EVENT_SEND_INSTALL = "sendInstall";
		private const string ADX_EVENT_SEND_EVENT = "sendEvent";
		private const string ADX_EVENT_TUTOR_START = "adx_tutor_start";
		private const string ADX_EVENT_TUTOR_FINISH = "adx_tutor_finish";
		/// <summary>
		/// Formatted with the level number, so level 6 gives adx_get_level_6.
		/// </summary>
		private const string ADX_EVENT_GET_LEVEL = "adx_get_level_{0}";

		private const string FB_EVENT_APP_ACTVATED = "sendActivatedEvent";
		private const string FB_EVENT_LEVEL_UP = "sendLevelUpEvent";
		private const string FB_EVENT_TUTORIAL_START = "sendTutorialStartEvent";
		private const string FB_EVENT_TUTORIAL_COMPLETED = "sendTutorialCompletedEvent";
		private const string FB_EVENT_CHECKOUT = "sendCheckoutEvent";
		private const string FB_EVENT_PAYMENT = "sendPaymentEvent";

		#endregion

	    /// <summary>
	    /// The member names, not their numbers, are the keys EventTrackerAdjustLogger looks up in
	    /// its token map, so renaming a member needs a matching config key.
	    /// </summary>
	    public enum EventsIds
	    {
            Launch = 0,
            LevelUp = 1,
            TutorStart = 2,
            TutorFinish = 3,
            PayWindow = 4,
            IAP = 5,
	    }

		private static List<IEventTrackerLogger> loggers;

		/// <summary>
		/// Only quests listed here produce an event in SendQuestCompleted; any other quest id is
		/// ignored.
		/// </summary>
		private static readonly Dictionary<string, string> QuestToAdxEventNameMap = new Dictionary<string, string>
		{
            {"build_hab_any",   "adx_build_habitat_any"},
            {"get_dragon_lava_new", "adx_feed_lava_dragon"},
			{"build_hab_nature", "adx_build_habitat_nature"},
			{"start_battle_quest", "adx_first_battle"},
			{"have_hab_collect_gold_6", "adx_have_4_habitat"},
			{"have_farm_collect_food_4", "adx_have_2_farm"},
			{"get_feed_dragon_nature", "adx_get_nature_dragon"},
			{"clean_obst_big_tree", "adx_clean_4_bush"},
			{"have_farm_collect_food_6", "adx_have_3_farm"},
			{"feed_dragons_get_mushrooms", "adx_grow_mushrooms_feed_dragon"},
			{"get_dragon_fire_earth", "adx_hatch_fire_earth_dragon"}
		};
        

		public static void Init (IServiceContainer container)
		{
			// Each call replaces the list, leaving a single Adjust logger registered.
			loggers = new List<IEventTrackerLogger> ();
		    loggers.Add(new EventTrackerAdjustLogger(container));
        }

		private static void SendEventToLoggers(EventsIds id)
		{
            foreach (IEventTrackerLogger logger in loggers)
            {
                logger.LogEvent(id);
            }
		}

		private static void SendIAPToLoggers(float price, string currency, int amount)
		{
            foreach (IEventTrackerLogger logger in loggers)
            {
                logger.LogIAP(price, currency, amount);
            }
        }

        private static void SendLevelUpToLoggers(int level)
        {
            foreach (IEventTrackerLogger logger in loggers)
            {
                logger.LogLevelUp(level);
            }
        }

        public static void SendActivatedEvent()
		{
			SendEvent(ADX_EVENT_SEND_EVENT, FB_EVENT_APP_ACTVATED, "Launch");
            SendEventToLoggers(EventsIds.Launch);
		}

		public static void SendTutorialStartEvent()
		{
			SendEvent(ADX_EVENT_SEND_EVENT, FB_EVENT_TUTORIAL_START, "TutorStart");
			SendAdxEvent (ADX_EVENT_SEND_EVENT, ADX_EVENT_TUTOR_START);
            SendEventToLoggers(EventsIds.TutorStart);
		}

		public static void SendTutorialEndEvent(bool isCompleted)
		{
			// Completion travels as 1 or 0 in the argument list.
			SendEvent(ADX_EVENT_SEND_EVENT, FB_EVENT_TUTORIAL_COMPLETED, "TutorFinish", (isCompleted ? 1 : 0));
			SendAdxEvent (ADX_EVENT_SEND_EVENT, ADX_EVENT_TUTOR_FINISH, (isCompleted ? 1 : 0));
            SendEventToLoggers(EventsIds.TutorFinish);
		}

		public static void SendLevelUpEvent(int _level)
		{
			SendEvent(ADX_EVENT_SEND_EVENT, FB_EVENT_LEVEL_UP, "LevelUp", _level);

            SendLevelUpToLoggers(_level);

		    // Only levels 5 through 8 get their own sub-event; level 4 or 9 reaches only the
		    // generic level-up paths.
		    if (_level >= 5 && _level <= 8)
		    {
                SendAdxEvent(ADX_EVENT_SEND_EVENT, string.Format(ADX_EVENT_GET_LEVEL, _level));
		    }
		}

		public static void SendCheckoutEvent()
		{
			SendEvent(ADX_EVENT_SEND_EVENT, FB_EVENT_CHECKOUT, "PayWindow");
            SendEventToLoggers(EventsIds.PayWindow);
		}

		public static void SendPaymentEvent(float _price, string _currency, int _amount)
		{
			// The sale carries price, currency and amount as arguments, in that order.
			SendEvent(ADX_EVENT_SEND_EVENT, FB_EVENT_PAYMENT, "Sale", _price, _currency, _amount);
		    SendIAPToLoggers(_price, _currency, _amount);
		}

        public static void SendQuestCompleted(string questId)
        {
            if (QuestToAdxEventNameMap.ContainsKey(questId))
            {
                SendAdxEvent(ADX_EVENT_SEND_EVENT, QuestToAdxEventNameMap[questId]);
            }
        }

        private static void SendEvent(string _adxEventName, string _fbEventName, string _adxSubEventName = null, params object[] _args)
		{
			SendAdxEvent(_adxEventName, _adxSubEventName, _args);

			try
			{
			    using (AndroidJavaClass plugin = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			    {
			        AndroidJavaObject act = plugin.GetStatic<AndroidJavaObject>("currentActivity");
                    // Slot 0 holds the activity and the caller's arguments follow, so three
                    // arguments give a four-element array.
                    object[] fbArgs = new object[_args.Length + 1];
			        fbArgs[0] = act;
			        System.Array.Copy(_args, 0, fbArgs, 1, _args.Length);
			    }
			}
			catch(System.Exception _ex)
			{
				DebugLogs.D .LogException("PLUGIN", _ex);
			}
		}

		private static void SendAdxEvent (string _adxEventName, string _adxSubEventName = null, params object[] _args)
		{
        }
        
        public static void reportAppOpen() 
		{
		}

		/// <summary>
		/// Returns the argument at _index as text, or an empty string when the array is null, the
		/// index is past the end or the element is null.
		/// </summary>
		private static string getStrArg(object[] _args, int _index) 
		{
			if (_args != null && _index < _args.Length && _args[_index] != null) 
			{
				return _args[_index].ToString();
			}

			return string.Empty;
		}
	}
}
