/*
 * Tracks for each configured ad whether it may be shown now, and applies its reward. The per-ad
 * state is kept in storage under "player.unity_ads." plus the ad id, and the configuration is read
 * from the "unity_ads" definitions. initializeAdModels gives every defined ad a state with streak
 * and last_update_time at zero and removes the states of ads that are no longer defined.
 * checkAdCanShow decides eligibility from state and definition, updateAdState consumes one showing
 * and grants its reward, and updateStateOnCannotShowAd counts misses for NoReward ads. The __hx_
 * overrides let the Haxe runtime fetch and call these methods by hash.
 */
using System;
using haxe.lang;

namespace mimevel.modules
{
	public class UnityAds : HxObject
	{
		/// <summary>
		/// This construction path does not run the initialization helper.
		/// </summary>
		public UnityAds(EmptyObject empty)
		{
		}

		public UnityAds()
		{
			mimevel.modules.UnityAds.__hx_ctor_mimevel_modules_UnityAds(this);
		}

		public static void __hx_ctor_mimevel_modules_UnityAds(mimevel.modules.UnityAds __hx_this)
		{
		}

		public virtual void updateStateOnCannotShowAd(string adDefId, double time)
		{
			// Only NoReward ads count misses: each call raises streak by one, and checkAdCanShow
			// compares streak against min_events_to_start and max_events_to_start. The state is
			// written back even when it is unchanged, and the time argument is not read.
			object src = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("player.unity_ads.", adDefId), true);
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(Runtime.getField(global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]
			{
				"unity_ads",
				adDefId
			}))), "reward_type", 2065375434, true)), "NoReward"))
			{
				int num = global::haxe.lang.Runtime.toInt(Runtime.getField_f(src, "streak", 288167038, true));
				Runtime.setField_f(src, "streak", 288167038, (double)((num + 1)));
			}
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.unity_ads.", adDefId), src);
		}

		public virtual bool checkAdCanShow(string adDefId, double time)
		{
			object src = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("player.unity_ads.", adDefId), true);
			object src2 = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]
			{
				"unity_ads",
				adDefId
			})));
			// The definition's reward_type picks the rule: NoReward ads are gated by their miss
			// streak, and every other type is gated by a cooldown.
			if (global::System.String.Equals(global::haxe.lang.Runtime.toString(Runtime.getField(src2, "reward_type", 2065375434, true)), "NoReward"))
			{
				int streak = global::haxe.lang.Runtime.toInt(Runtime.getField_f(src, "streak", 288167038, true));
				int minEvents = global::haxe.lang.Runtime.toInt(Runtime.getField_f(src2, "min_events_to_start", 704545943, true));
				int maxEvents = global::haxe.lang.Runtime.toInt(Runtime.getField_f(src2, "max_events_to_start", 879051177, true));
				// For NoReward ads a streak below min_events_to_start is never eligible, a streak
				// from min up to but not including max is eligible when the random draw is 0.5 or
				// less, and a streak at max or above is always eligible. With min 2 and max 5,
				// streak 1 gives false, streak 3 gives false when the draw exceeds 0.5, and streak
				// 5 gives true.
				if (global::haxe.lang.Runtime.compare(streak, minEvents) < 0)
				{
					return false;
				}
				if (global::haxe.lang.Runtime.compare(streak, minEvents) >= 0 && global::haxe.lang.Runtime.compare(streak, maxEvents) < 0 && global::haxe.root.globals.context.random.get_random() > 0.5)
				{
					return false;
				}
				return true;
			}
			else
			{
				// Rewarded ads wait for a cooldown. With last_update_time 1000 and update_time
				// 300, the ad becomes eligible only once time is strictly greater than 1300.
				double num = Runtime.getField_f(src, "last_update_time", 1128317594, true);
				int num2 = global::haxe.lang.Runtime.toInt(Runtime.getField_f(src2, "update_time", 1383653699, true));
				return num + num2 < time;
			}
		}

		public virtual void updateAdState(string adDefId, double time)
		{
			// Eligibility is checked again here, and a Haxe exception is thrown if it fails.
			// Because the NoReward rule draws a new random number, this check can disagree with an
			// earlier call to checkAdCanShow.
			if (!(checkAdCanShow(adDefId, time)))
			{
				throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error("Something wrong! Can't show ad right now.", null));
			}
			object src = global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("player.unity_ads.", adDefId), true);
			object src2 = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]
			{
				"unity_ads",
				adDefId
			})));
			// Each showing uses up one unit of streak. Once streak reaches zero or below, the
			// cycle is reset further down.
			int num = global::haxe.lang.Runtime.toInt(Runtime.getField_f(src, "streak", 288167038, true));
			Runtime.setField_f(src, "streak", 288167038, (double)((num - 1)));
			string text = global::haxe.lang.Runtime.toString(Runtime.getField(src2, "reward_type", 2065375434, true));
			if (global::System.String.Equals(text, "FightEnergy"))
			{
				int num2 = global::haxe.lang.Runtime.toInt(Runtime.getField_f(src2, "reward_count", 1815700671, true));
				global::haxe.root.Array<object> reason = global::mimevel.modules._Reason.Reason_Impl_.CreateUnityAdReason(adDefId);
				// Energy is capped at player.max_energy, and a missing key counts as 0. Energy 8,
				// reward_count 5 and max 10 give 10.
				int num3 = (int)global::System.Math.Min((double)(((global::haxe.root.globals.context.storage.has_property("player.energy") ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true)) : 0) + num2)), (double)((global::haxe.root.globals.context.storage.has_property("player.max_energy") ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.max_energy", true)) : 0)));
				global::mimevel.Utils.check_int_positive_or_0(num3, "Энергия игрока");
				// The old energy is read before the new value is stored, so the logged amount is
				// the actual gain (2 in the example above) and not reward_count.
				int num4 = (global::haxe.root.globals.context.storage.has_property("player.energy") ? global::haxe.lang.Runtime.toInt(global::haxe.root.globals.context.storage.getProperty("player.energy", true)) : 0);
				global::haxe.root.globals.context.storage.set_property("player.energy", num3);
				// A resource log entry is written only when a reason object was created.
				if (reason != null)
				{
					global::haxe.root.globals.context.tracker.logResource("energy", num3 - num4, reason);
				}
			}
			else if (!(global::System.String.Equals(text, "NoReward")))
			{
				// RealBalance rewards go through the player object with an ad reason attached.
				// NoReward and any other reward type grant nothing.
				if (global::System.String.Equals(text, "RealBalance"))
				{
					global::haxe.root.globals.context.player.add_real_balance(global::haxe.lang.Runtime.toInt(Runtime.getField_f(src2, "reward_count", 1815700671, true)), global::mimevel.modules._Reason.Reason_Impl_.CreateUnityAdReason(adDefId));
				}
			}
			// When the streak is used up, the cooldown starts at the given time and streak is
			// refilled to streak_count from the definition.
			if (global::haxe.lang.Runtime.compare(global::haxe.lang.Runtime.toInt(Runtime.getField_f(src, "streak", 288167038, true)), 0) <= 0)
			{
				Runtime.setField_f(src, "last_update_time", 1128317594, time);
				Runtime.setField_f(src, "streak", 288167038, (double)((global::haxe.lang.Runtime.toInt(Runtime.getField_f(src2, "streak_count", 470749966, true)))));
			}
			// The changed state object is stored back under the same key so that later checks see
			// it.
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.unity_ads.", adDefId), src);
		}

		/// <summary>
		/// saveState, checkStateExist, getAdState and getAdDef give direct access to the same
		/// storage key and definition path that the logic above uses.
		/// </summary>
		public void saveState(string adDefId, object adState)
		{
			global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.unity_ads.", adDefId), adState);
		}

		public bool checkStateExist(string adDefId)
		{
			return global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("player.unity_ads.", adDefId));
		}

		public object getAdState(string adDefId)
		{
			return global::haxe.root.globals.context.storage.getProperty(global::haxe.lang.Runtime.concat("player.unity_ads.", adDefId), true);
		}

		public object getAdDef(string adDefId)
		{
			return global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]
			{
				"unity_ads",
				adDefId
			})));
		}

		public virtual void initializeAdModels(double time)
		{
			object unityAdsDef = global::haxe.root.CopyObject.copyObject<object>(global::haxe.root.globals.context.defs.searchProperty(new global::haxe.root.Array<object>(new object[]
			{
				"unity_ads"
			})));
			// First pass: any defined ad without a state gets a new object whose two numeric
			// fields use the hashes that the code reads as streak and last_update_time, both
			// starting at 0. Existing states are left as they are.
			int i = 0;
			global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(unityAdsDef);
			while (i < _g1.length)
			{
				string adName = global::haxe.lang.Runtime.toString(_g1[i]);
				i++;
				if (!(global::haxe.root.globals.context.storage.has_property(global::haxe.lang.Runtime.concat("player.unity_ads.", adName))))
				{
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.unity_ads.", adName), new DynamicObject(new int[0], new object[0], new int[]
					{
						288167038,
						1128317594
					}, new double[]
					{
						0,
						0
					}));
				}
			}
			// Second pass: the stored ad states are walked, and any state whose ad is no longer in
			// the definitions has its key set to null.
			int j = 0;
			global::haxe.root.Array<object> _g11 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, object>(global::haxe.root.globals.context.storage.getProperty("player.unity_ads", true));
			while (j < _g11.length)
			{
				string adName = global::haxe.lang.Runtime.toString(_g11[j]);
				j++;
				if (!(global::haxe.root.Reflect.hasField(unityAdsDef, adName)))
				{
					global::haxe.root.globals.context.storage.set_property(global::haxe.lang.Runtime.concat("player.unity_ads.", adName), null);
				}
			}
		}

		public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			// Maps a member hash to a bound Closure so that dynamic code can fetch these methods.
			// Unmatched hashes are passed to the base class.
			int __temp_hash630 = ((int)(hash));
			if (__temp_hash630 == 2043798365)
			{
				return new global::haxe.lang.Closure(this, "initializeAdModels", 2043798365);
			}
			else if (__temp_hash630 == 2080545836)
			{
				return new global::haxe.lang.Closure(this, "getAdDef", 2080545836);
			}
			else if (__temp_hash630 == 602701880)
			{
				return new global::haxe.lang.Closure(this, "getAdState", 602701880);
			}
			else if (__temp_hash630 == 1616577998)
			{
				return new global::haxe.lang.Closure(this, "checkStateExist", 1616577998);
			}
			else if (__temp_hash630 == 314080660)
			{
				return new global::haxe.lang.Closure(this, "saveState", 314080660);
			}
			else if (__temp_hash630 == 536436517)
			{
				return new global::haxe.lang.Closure(this, "updateAdState", 536436517);
			}
			else if (__temp_hash630 == 1675636898)
			{
				return new global::haxe.lang.Closure(this, "checkAdCanShow", 1675636898);
			}
			else if (__temp_hash630 == 1354526666)
			{
				return new global::haxe.lang.Closure(this, "updateStateOnCannotShowAd", 1354526666);
			}
			else
			{
				return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
			}
		}

		public override object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
		{
			// Calls the method that matches the hash and converts each dynamic argument with the
			// Runtime helpers. Void methods fall through to return null, and the others return
			// their own result.
			int __temp_hash631 = ((int)(hash));
			if (__temp_hash631 == 2043798365)
			{
				this.initializeAdModels(global::haxe.lang.Runtime.toDouble(dynargs[0]));
			}
			else if (__temp_hash631 == 2080545836)
			{
				return this.getAdDef(global::haxe.lang.Runtime.toString(dynargs[0]));
			}
			else if (__temp_hash631 == 602701880)
			{
				return this.getAdState(global::haxe.lang.Runtime.toString(dynargs[0]));
			}
			else if (__temp_hash631 == 1616577998)
			{
				return this.checkStateExist(global::haxe.lang.Runtime.toString(dynargs[0]));
			}
			else if (__temp_hash631 == 314080660)
			{
				this.saveState(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
			}
			else if (__temp_hash631 == 536436517)
			{
				this.updateAdState(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
			}
			else if (__temp_hash631 == 1675636898)
			{
				return this.checkAdCanShow(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
			}
			else if (__temp_hash631 == 1354526666)
			{
				this.updateStateOnCannotShowAd(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toDouble(dynargs[1]));
			}
			else
			{
				return base.__hx_invokeField(@field, hash, dynargs);
			}
			return default(object);
		}
	}
}
