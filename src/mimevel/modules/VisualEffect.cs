/*
 * Turns game events into "show_effect" requests, all sent through one dispatch function given to
 * the constructor. Each show method builds a dynamic payload from an effect name constant,
 * optional nested data and the item id, then calls dispatch with that payload. Exp, game balance
 * and food send a take effect and, when the amount is nonzero, a matching sum effect.
 * showResourceEffects reads a resources object and, guided by a bit mask of SHOW_* flags, calls
 * the individual show methods in a fixed order. The __hx_ overrides let the Haxe runtime read and
 * set dispatch and call the methods by hash.
 */
using System;
using haxe.lang;

namespace mimevel.modules
{
	public class VisualEffect : HxObject
	{
		/// <summary>
		/// Bit flags for showResourceEffects, assigned in the static constructor: FOOD is 1, XP is
		/// 2, REAL_BALANCE is 4, GAME_BALANCE is 8 and RESOURCES is 16. SHOW_NOTHING (0) selects no
		/// effect.
		/// </summary>
		public static int SHOW_NOTHING;

		public static int SHOW_FOOD;

		public static int SHOW_XP;

		public static int SHOW_REAL_BALANCE;

		public static int SHOW_GAME_BALANCE;

		public static int SHOW_RESOURCES;

		/// <summary>
		/// Combined masks: SHOW_XP_AND_REAL_BALANCE is 6 (2 plus 4), and SHOW_ALL is 31, which sets
		/// all five bits (1+2+4+8+16).
		/// </summary>
		public static int SHOW_XP_AND_REAL_BALANCE;

		public static int SHOW_ALL;

		/// <summary>
		/// Effect names sent as the first payload value. Their string values, assigned in the
		/// static constructor, do not always match the field names, so search by the string value
		/// when tracing an effect.
		/// </summary>
		public static string MONEY_SHOW_SUM_EFFECT;

		public static string CROP_SHOW_SUM_EFFECT;

		public static string EXP_SHOW_SUM_EFFECT;

		public static string REAL_SHOW_SUM_EFFECT;

		public static string GAME_BALANCE_TAKE_EFFECT;

		public static string FOOD_TAKE_EFFECT;

		public static string EXP_TAKE_EFFECT;

		public static string EGG_TAKE_EFFECT;

		public static string BREED_TAKE_EFFECT;

		public static string BREED_EGG_FLY_EFFECT;

		public static string EVOLUTION_TAKE_EFFECT;

		public static string ARMOR_TAKE_EFFECT;

		public static string RESOURCE_TAKE_EFFECT;

		/// <summary>
		/// Receives every effect request. Each show method calls it with 0, "show_effect", 0 and
		/// the payload.
		/// </summary>
		public Function dispatch;

		/// <summary>
		/// Skips the initialization helper, so dispatch stays null until it is assigned, for
		/// example through __hx_setField.
		/// </summary>
		public VisualEffect(EmptyObject empty)
		{
		}

		public VisualEffect(Function dispatch)
		{
			mimevel.modules.VisualEffect.__hx_ctor_mimevel_modules_VisualEffect(this, dispatch);
		}

		/// <summary>
		/// Assigns every flag and effect name before any member of the class is used.
		/// </summary>
		static VisualEffect()
		{
			mimevel.modules.VisualEffect.SHOW_NOTHING = 0;
			mimevel.modules.VisualEffect.SHOW_FOOD = 1;
			mimevel.modules.VisualEffect.SHOW_XP = 2;
			mimevel.modules.VisualEffect.SHOW_REAL_BALANCE = 4;
			mimevel.modules.VisualEffect.SHOW_GAME_BALANCE = 8;
			mimevel.modules.VisualEffect.SHOW_RESOURCES = 16;
			mimevel.modules.VisualEffect.SHOW_XP_AND_REAL_BALANCE = 6;
			mimevel.modules.VisualEffect.SHOW_ALL = 31;
			mimevel.modules.VisualEffect.MONEY_SHOW_SUM_EFFECT = "MoneyShowSumEffect";
			mimevel.modules.VisualEffect.CROP_SHOW_SUM_EFFECT = "CropShowSumEffect";
			mimevel.modules.VisualEffect.EXP_SHOW_SUM_EFFECT = "XpShowSumEffect";
			mimevel.modules.VisualEffect.REAL_SHOW_SUM_EFFECT = "CrystallShowSumEffect";
			mimevel.modules.VisualEffect.GAME_BALANCE_TAKE_EFFECT = "MoneyTakeEffect";
			mimevel.modules.VisualEffect.FOOD_TAKE_EFFECT = "FoodTakeEffect";
			mimevel.modules.VisualEffect.EXP_TAKE_EFFECT = "XpTakeEffect";
			mimevel.modules.VisualEffect.EGG_TAKE_EFFECT = "EggTakeEffect";
			mimevel.modules.VisualEffect.BREED_TAKE_EFFECT = "BreedingTakeEffect";
			mimevel.modules.VisualEffect.BREED_EGG_FLY_EFFECT = "BreedingEggFlyEffect";
			mimevel.modules.VisualEffect.EVOLUTION_TAKE_EFFECT = "ReadinnesExplodeEffect";
			mimevel.modules.VisualEffect.ARMOR_TAKE_EFFECT = "ArmorTakeEffect";
			mimevel.modules.VisualEffect.RESOURCE_TAKE_EFFECT = "ResourceShowSumEffect";
		}

		public static void __hx_ctor_mimevel_modules_VisualEffect(mimevel.modules.VisualEffect __hx_this, Function dispatch)
		{
			// Stores the dispatch function that every show method calls.
			__hx_this.dispatch = dispatch;
		}

		/// <summary>
		/// Every show method builds a payload of this shape: two object slots (the effect name,
		/// then nested data or null) and one numeric slot holding itemId as a double. The evolve
		/// effect sends no nested data.
		/// </summary>
		public virtual void showEvolveTakeEffect(int itemId)
		{
			this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), new DynamicObject(new int[]
			{
				1150371849,
				1836776262
			}, new object[]
			{
				mimevel.modules.VisualEffect.EVOLUTION_TAKE_EFFECT,
				null
			}, new int[]
			{
				1602280135
			}, new double[]
			{
				((double)(itemId))
			}));
		}

		/// <summary>
		/// Same name-only request as showEvolveTakeEffect, with BREED_TAKE_EFFECT as the name.
		/// </summary>
		public virtual void showBreedTakeEffect(int itemId)
		{
			this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), new DynamicObject(new int[]
			{
				1150371849,
				1836776262
			}, new object[]
			{
				mimevel.modules.VisualEffect.BREED_TAKE_EFFECT,
				null
			}, new int[]
			{
				1602280135
			}, new double[]
			{
				((double)(itemId))
			}));
		}

		/// <summary>
		/// The nested data object holds typeId as its only field, which is an object field.
		/// </summary>
		public virtual void showBreedEggFlyEffect(int itemId, string typeId)
		{
			object __temp_expr202 = default(object);
			object __temp_expr194 = new DynamicObject(new int[]
			{
				2027188096
			}, new object[]
			{
				typeId
			}, new int[0], new double[]{});
			__temp_expr202 = new DynamicObject(new int[]
			{
				1150371849,
				1836776262
			}, new object[]
			{
				mimevel.modules.VisualEffect.BREED_EGG_FLY_EFFECT,
				__temp_expr194
			}, new int[]
			{
				1602280135
			}, new double[]
			{
				((double)(itemId))
			});
			this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr202);
		}

		/// <summary>
		/// Always sends EXP_TAKE_EFFECT with a nested numeric value of 2. Then, only when amount is
		/// nonzero, it sends EXP_SHOW_SUM_EFFECT with nested values amount and 1.
		/// </summary>
		public virtual void showExpTakeEffect(int itemId, int amount)
		{
			{
				object __temp_expr204 = default(object);
				object __temp_expr214 = new DynamicObject(new int[0], new object[0], new int[]
				{
					1874887121
				}, new double[]
				{
					2
				});
				__temp_expr204 = new DynamicObject(new int[]
				{
					1150371849,
					1836776262
				}, new object[]
				{
					mimevel.modules.VisualEffect.EXP_TAKE_EFFECT,
					__temp_expr214
				}, new int[]
				{
					1602280135
				}, new double[]
				{
					((double)(itemId))
				});
				this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr204);
			}
			// A zero amount skips the sum effect, so showExpTakeEffect(7, 0) sends one request and
			// showExpTakeEffect(7, 15) sends two.
			if (amount != 0)
			{
				object __temp_expr205 = default(object);
				object __temp_expr215 = new DynamicObject(new int[0], new object[0], new int[]
				{
					1554478738,
					1874887121
				}, new double[]
				{
					((double)(amount)),
					1
				});
				__temp_expr205 = new DynamicObject(new int[]
				{
					1150371849,
					1836776262
				}, new object[]
				{
					mimevel.modules.VisualEffect.EXP_SHOW_SUM_EFFECT,
					__temp_expr215
				}, new int[]
				{
					1602280135
				}, new double[]
				{
					((double)(itemId))
				});
				this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr205);
			}
		}

		/// <summary>
		/// Follows the same two-step pattern as showExpTakeEffect: GAME_BALANCE_TAKE_EFFECT always,
		/// then MONEY_SHOW_SUM_EFFECT when amount is nonzero.
		/// </summary>
		public virtual void showGameBalanceTakeEffect(int itemId, int amount)
		{
			{
				object __temp_expr206 = default(object);
				object __temp_expr216 = new DynamicObject(new int[0], new object[0], new int[]
				{
					1874887121
				}, new double[]
				{
					2
				});
				__temp_expr206 = new DynamicObject(new int[]
				{
					1150371849,
					1836776262
				}, new object[]
				{
					mimevel.modules.VisualEffect.GAME_BALANCE_TAKE_EFFECT,
					__temp_expr216
				}, new int[]
				{
					1602280135
				}, new double[]
				{
					((double)(itemId))
				});
				this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr206);
			}
			if (amount != 0)
			{
				object __temp_expr207 = default(object);
				object __temp_expr217 = new DynamicObject(new int[0], new object[0], new int[]
				{
					1554478738,
					1874887121
				}, new double[]
				{
					((double)(amount)),
					1
				});
				__temp_expr207 = new DynamicObject(new int[]
				{
					1150371849,
					1836776262
				}, new object[]
				{
					mimevel.modules.VisualEffect.MONEY_SHOW_SUM_EFFECT,
					__temp_expr217
				}, new int[]
				{
					1602280135
				}, new double[]
				{
					((double)(itemId))
				});
				this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr207);
			}
		}

		/// <summary>
		/// Unlike the exp, money and food methods, this sends no take effect and has no zero check.
		/// A single REAL_SHOW_SUM_EFFECT request with amount and 1 is sent even when amount is 0.
		/// </summary>
		public virtual void showRealBalanceTakeEffect(int itemId, int amount)
		{
			object __temp_expr208 = default(object);
			object __temp_expr218 = new DynamicObject(new int[0], new object[0], new int[]
			{
				1554478738,
				1874887121
			}, new double[]
			{
				((double)(amount)),
				1
			});
			__temp_expr208 = new DynamicObject(new int[]
			{
				1150371849,
				1836776262
			}, new object[]
			{
				mimevel.modules.VisualEffect.REAL_SHOW_SUM_EFFECT,
				__temp_expr218
			}, new int[]
			{
				1602280135
			}, new double[]
			{
				((double)(itemId))
			});
			this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr208);
		}

		/// <summary>
		/// Follows the same two-step pattern: FOOD_TAKE_EFFECT always, then CROP_SHOW_SUM_EFFECT
		/// when amount is nonzero.
		/// </summary>
		public virtual void showFoodTakeEffect(int itemId, int amount)
		{
			{
				object __temp_expr210 = default(object);
				object __temp_expr220 = new DynamicObject(new int[0], new object[0], new int[]
				{
					1874887121
				}, new double[]
				{
					2
				});
				__temp_expr210 = new DynamicObject(new int[]
				{
					1150371849,
					1836776262
				}, new object[]
				{
					mimevel.modules.VisualEffect.FOOD_TAKE_EFFECT,
					__temp_expr220
				}, new int[]
				{
					1602280135
				}, new double[]
				{
					((double)(itemId))
				});
				this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr210);
			}
			if (amount != 0)
			{
				object __temp_expr211 = default(object);
				object __temp_expr221 = new DynamicObject(new int[0], new object[0], new int[]
				{
					1554478738,
					1874887121
				}, new double[]
				{
					((double)(amount)),
					1
				});
				__temp_expr211 = new DynamicObject(new int[]
				{
					1150371849,
					1836776262
				}, new object[]
				{
					mimevel.modules.VisualEffect.CROP_SHOW_SUM_EFFECT,
					__temp_expr221
				}, new int[]
				{
					1602280135
				}, new double[]
				{
					((double)(itemId))
				});
				this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr211);
			}
		}

		/// <summary>
		/// Name-only request, like the evolve and breed effects: the nested data slot is null.
		/// </summary>
		public virtual void showEggTakeEffect(int itemId)
		{
			this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), new DynamicObject(new int[]
			{
				1150371849,
				1836776262
			}, new object[]
			{
				mimevel.modules.VisualEffect.EGG_TAKE_EFFECT,
				null
			}, new int[]
			{
				1602280135
			}, new double[]
			{
				((double)(itemId))
			}));
		}

		/// <summary>
		/// Name-only request with ARMOR_TAKE_EFFECT and null nested data.
		/// </summary>
		public virtual void showArmorTakeEffect(int itemId)
		{
			this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), new DynamicObject(new int[]
			{
				1150371849,
				1836776262
			}, new object[]
			{
				mimevel.modules.VisualEffect.ARMOR_TAKE_EFFECT,
				null
			}, new int[]
			{
				1602280135
			}, new double[]
			{
				((double)(itemId))
			}));
		}

		/// <summary>
		/// The nested data mixes an object field, resourceTypeId, with the two numeric values that
		/// sum effects use, amount and 1. The amount is not checked for zero here.
		/// </summary>
		public virtual void showResourceTakeEffect(int itemId, string resourceTypeId, int amount)
		{
			object __temp_expr212 = default(object);
			object __temp_expr222 = new DynamicObject(new int[]
			{
				2027188096
			}, new object[]
			{
				resourceTypeId
			}, new int[]
			{
				1554478738,
				1874887121
			}, new double[]
			{
				((double)(amount)),
				1
			});
			__temp_expr212 = new DynamicObject(new int[]
			{
				1150371849,
				1836776262
			}, new object[]
			{
				mimevel.modules.VisualEffect.RESOURCE_TAKE_EFFECT,
				__temp_expr222
			}, new int[]
			{
				1602280135
			}, new double[]
			{
				((double)(itemId))
			});
			this.dispatch.__hx_invoke2_o(((double)(0)), "show_effect", ((double)(0)), __temp_expr212);
		}

		/// <summary>
		/// Tests each bit of flags separately, so one call can fire several effects, in the order
		/// xp, real balance, game balance, food, then resources. For example, flags 6 with
		/// resources {xp: 10, real_balance: 0, food: 3} sends only the exp take and sum effects:
		/// real balance is 0, and the food bit is not set.
		/// </summary>
		public virtual void showResourceEffects(int itemId, object resources, int flags)
		{
			if ((flags & mimevel.modules.VisualEffect.SHOW_XP) == mimevel.modules.VisualEffect.SHOW_XP)
			{
				// A missing field counts as 0, and only positive values produce an effect, so zero
				// and negative amounts are skipped for these four kinds.
				if ((global::haxe.root.Reflect.hasField(resources, "xp") ? Runtime.toInt(Runtime.getField(resources, "xp", 26872, true)) : 0) > 0)
				{
					this.showExpTakeEffect(itemId, Runtime.toInt(Runtime.getField(resources, "xp", 26872, true)));
				}
			}
			if ((flags & mimevel.modules.VisualEffect.SHOW_REAL_BALANCE) == mimevel.modules.VisualEffect.SHOW_REAL_BALANCE)
			{
				if ((global::haxe.root.Reflect.hasField(resources, "real_balance") ? Runtime.toInt(Runtime.getField(resources, "real_balance", 1448398843, true)) : 0) > 0)
				{
					this.showRealBalanceTakeEffect(itemId, Runtime.toInt(Runtime.getField(resources, "real_balance", 1448398843, true)));
				}
			}
			if ((flags & mimevel.modules.VisualEffect.SHOW_GAME_BALANCE) == mimevel.modules.VisualEffect.SHOW_GAME_BALANCE)
			{
				if ((global::haxe.root.Reflect.hasField(resources, "game_balance") ? Runtime.toInt(Runtime.getField(resources, "game_balance", 1048915087, true)) : 0) > 0)
				{
					this.showGameBalanceTakeEffect(itemId, Runtime.toInt(Runtime.getField(resources, "game_balance", 1048915087, true)));
				}
			}
			if ((flags & mimevel.modules.VisualEffect.SHOW_FOOD) == mimevel.modules.VisualEffect.SHOW_FOOD)
			{
				if ((global::haxe.root.Reflect.hasField(resources, "food") ? Runtime.toInt(Runtime.getField(resources, "food", 1136680606, true)) : 0) > 0)
				{
					this.showFoodTakeEffect(itemId, Runtime.toInt(Runtime.getField(resources, "food", 1136680606, true)));
				}
			}
			if ((flags & mimevel.modules.VisualEffect.SHOW_RESOURCES) == mimevel.modules.VisualEffect.SHOW_RESOURCES)
			{
				// Each key in the nested resources map gets its own resource effect, in the map's
				// key order and with no positive check. All of them share itemId.
				if (global::haxe.root.Reflect.hasField(resources, "resources"))
				{
					int i = 0;
					global::haxe.root.Array<object> _g1 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(Runtime.getField(resources, "resources", 967890917, true));
					while (i < _g1.length)
					{
						string resourceTypeId = Runtime.toString(_g1[i]);
						i++;
						this.showResourceTakeEffect(itemId, resourceTypeId, Runtime.toInt(global::haxe.root.Reflect.field(Runtime.getField(resources, "resources", 967890917, true), resourceTypeId)));
					}
				}
			}
		}

		/// <summary>
		/// Only dispatch can be set dynamically. The value is cast to Function, so a non-null value
		/// of another type throws an InvalidCastException.
		/// </summary>
		public override object __hx_setField(string @field, int hash, object value, bool handleProperties)
		{
			int __temp_hash629 = ((int)(hash));
			if (__temp_hash629 == 509857466)
			{
				this.dispatch = (Function)value;
				return value;
			}
			return base.__hx_setField(@field, hash, value, handleProperties);
		}

		public override object __hx_getField(string @field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			// Method hashes return bound closures, the dispatch hash returns the field itself, and
			// any other hash goes to the base class.
			int __temp_hash631 = ((int)(hash));
			if (__temp_hash631 == 565730583)
			{
				return new global::haxe.lang.Closure(this, "showResourceEffects", 565730583);
			}
			else if (__temp_hash631 == 1985618179)
			{
				return new global::haxe.lang.Closure(this, "showResourceTakeEffect", 1985618179);
			}
			else if (__temp_hash631 == 618018074)
			{
				return new global::haxe.lang.Closure(this, "showArmorTakeEffect", 618018074);
			}
			else if (__temp_hash631 == 1549115680)
			{
				return new global::haxe.lang.Closure(this, "showEggTakeEffect", 1549115680);
			}
			else if (__temp_hash631 == 1387648083)
			{
				return new global::haxe.lang.Closure(this, "showFoodTakeEffect", 1387648083);
			}
			else if (__temp_hash631 == 1522022649)
			{
				return new global::haxe.lang.Closure(this, "showRealBalanceTakeEffect", 1522022649);
			}
			else if (__temp_hash631 == 1521068517)
			{
				return new global::haxe.lang.Closure(this, "showGameBalanceTakeEffect", 1521068517);
			}
			else if (__temp_hash631 == 1105047032)
			{
				return new global::haxe.lang.Closure(this, "showExpTakeEffect", 1105047032);
			}
			else if (__temp_hash631 == 1834802550)
			{
				return new global::haxe.lang.Closure(this, "showBreedEggFlyEffect", 1834802550);
			}
			else if (__temp_hash631 == 1848230671)
			{
				return new global::haxe.lang.Closure(this, "showBreedTakeEffect", 1848230671);
			}
			else if (__temp_hash631 == 682525234)
			{
				return new global::haxe.lang.Closure(this, "showEvolveTakeEffect", 682525234);
			}
			else if (__temp_hash631 == 509857466)
			{
				return this.dispatch;
			}
			else
			{
				return base.__hx_getField(@field, hash, throwErrors, isCheck, handleProperties);
			}
		}

		public override object __hx_invokeField(string @field, int hash, global::haxe.root.Array dynargs)
		{
			// Calls the method that matches the hash and converts the dynamic arguments in
			// declaration order. Every method here returns void, so a matched call returns null.
			int __temp_hash632 = ((int)(hash));
			if (__temp_hash632 == 565730583)
			{
				this.showResourceEffects(Runtime.toInt(dynargs[0]), dynargs[1], Runtime.toInt(dynargs[2]));
			}
			else if (__temp_hash632 == 1985618179)
			{
				this.showResourceTakeEffect(Runtime.toInt(dynargs[0]), Runtime.toString(dynargs[1]), Runtime.toInt(dynargs[2]));
			}
			else if (__temp_hash632 == 618018074)
			{
				this.showArmorTakeEffect(Runtime.toInt(dynargs[0]));
			}
			else if (__temp_hash632 == 1549115680)
			{
				this.showEggTakeEffect(Runtime.toInt(dynargs[0]));
			}
			else if (__temp_hash632 == 1387648083)
			{
				this.showFoodTakeEffect(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]));
			}
			else if (__temp_hash632 == 1522022649)
			{
				this.showRealBalanceTakeEffect(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]));
			}
			else if (__temp_hash632 == 1521068517)
			{
				this.showGameBalanceTakeEffect(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]));
			}
			else if (__temp_hash632 == 1105047032)
			{
				this.showExpTakeEffect(Runtime.toInt(dynargs[0]), Runtime.toInt(dynargs[1]));
			}
			else if (__temp_hash632 == 1834802550)
			{
				this.showBreedEggFlyEffect(Runtime.toInt(dynargs[0]), Runtime.toString(dynargs[1]));
			}
			else if (__temp_hash632 == 1848230671)
			{
				this.showBreedTakeEffect(Runtime.toInt(dynargs[0]));
			}
			else if (__temp_hash632 == 682525234)
			{
				this.showEvolveTakeEffect(Runtime.toInt(dynargs[0]));
			}
			else
			{
				return base.__hx_invokeField(@field, hash, dynargs);
			}
			return default(object);
		}

		public override void __hx_getFields(global::haxe.root.Array<object> baseArr)
		{
			// Adds dispatch to the list before the base class adds its own field names.
			baseArr.push("dispatch");
			{
				base.__hx_getFields(baseArr);
			}
		}
	}
}
