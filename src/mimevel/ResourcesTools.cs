/*
 * Builds and combines resource bundles held in dynamic objects. In a bundle, xp, food,
 * game_balance, real_balance and energy sit as top-level number fields, and any other resource
 * name sits under a nested resources object. create makes a one-entry bundle, multiply scales one,
 * and add merges two. calcPositiveDiff reports how much of each top-level resource one bundle
 * holds beyond another. Every method reads fields reflectively, so a bundle needs no fixed shape.
 */
using System;
using haxe.lang;
namespace mimevel
{
	
	public class ResourcesTools : haxe.lang.HxObject
	{
		public ResourcesTools(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public ResourcesTools() : this(haxe.lang.EmptyObject.EMPTY)
		{
			global::mimevel.ResourcesTools.__hx_ctor_mimevel_ResourcesTools(this);
		}
		
		
		public static   void __hx_ctor_mimevel_ResourcesTools(global::mimevel.ResourcesTools __hx_this)
		{
		}
		
		
		/// <summary>
		/// Membership is an exact, case-sensitive match against the five names; create repeats the
		/// same list, so both must change together.
		/// </summary>
		public static   bool isSimpleResource(string resourceName)
		{
			return new global::haxe.root.Array<object>(new object[]{"xp", "food", "game_balance", "real_balance", "energy"}).indexOf(resourceName, default(global::haxe.lang.Null<int>)) > - 1;
		}
		
		
		/// <summary>
		/// Example: create("food", 3) gives {food: 3}, while create("wood", 2) gives {resources:
		/// {wood: 2}}.
		/// </summary>
		public static   object create(string resourceName, int resourceCount)
		{
			object dict = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			if (new global::haxe.root.Array<object>(new object[]{"xp", "food", "game_balance", "real_balance", "energy"}).indexOf(resourceName, default(global::haxe.lang.Null<int>)) > - 1)
			{
				global::haxe.root.Reflect.setField(dict, resourceName, ((object) (resourceCount) ));
			}
			else
			{
				object resources = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
				global::haxe.root.Reflect.setField(resources, resourceName, ((object) (resourceCount) ));
				global::haxe.lang.Runtime.setField(dict, "resources", 967890917, ((object) (resources) ));
			}
			
			return ((object) (dict) );
		}
		
		
		public static   object multiply(object resources, int amount)
		{
			object result = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int _g1 = 0;
				global::haxe.root.Array<object> _g = global::haxe.root.Reflect.fields(resources);
				while (_g1 < _g.length)
				{
					string field = global::haxe.lang.Runtime.toString(_g[_g1]);
					++ _g1;
					if (string.Equals(field, "resources"))
					{
						global::haxe.lang.Runtime.setField(result, "resources", 967890917, ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) ));
						{
							int _g3 = 0;
							global::haxe.root.Array<object> _g2 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(((object) (global::haxe.lang.Runtime.getField(resources, "resources", 967890917, true)) ));
							while (_g3 < _g2.length)
							{
								string key = global::haxe.lang.Runtime.toString(_g2[_g3]);
								++ _g3;
								global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(result, "resources", 967890917, true), key, ((object) (( global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(resources, "resources", 967890917, true), key)).value * amount )) ));
							}
						}
						
					}
					else
					{
						global::haxe.root.Reflect.setField(result, field, ((object) (( global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(resources, field)) * amount )) ));
					}
					
				}
				
			}
			
			return ((object) (result) );
		}
		
		
		public static   object add(object a, object b)
		{
			// Starts from CopyObject.copyObject(a) and adds b into that result; fields of a that b
			// lacks carry over unchanged.
			object c = global::haxe.root.CopyObject.copyObject<object>(((object) (a) ));
			{
				int _g1 = 0;
				global::haxe.root.Array<object> _g = global::haxe.root.Reflect.fields(b);
				while (_g1 < _g.length)
				{
					string field = global::haxe.lang.Runtime.toString(_g[_g1]);
					++ _g1;
					if (string.Equals(field, "resources"))
					{
						if (!global::haxe.root.Reflect.hasField(c, "resources"))
						{
							global::haxe.lang.Runtime.setField(c, "resources", 967890917, ((object) (new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{})) ));
						}
						
						{
							int _g3 = 0;
							global::haxe.root.Array<object> _g2 = global::haxe.root._DynamicMapBase.DynamicMapBase_Impl_.orderedKeys<object, int>(((object) (global::haxe.lang.Runtime.getField(b, "resources", 967890917, true)) ));
							while (_g3 < _g2.length)
							{
								string key = global::haxe.lang.Runtime.toString(_g2[_g3]);
								++ _g3;
								// A key missing from the left bundle counts as 0, so {resources:
								// {wood: 1}} plus {resources: {wood: 2, stone: 4}} gives wood 3
								// and stone 4.
								global::haxe.lang.Null<int> prev = (global::haxe.root.Reflect.hasField(global::haxe.lang.Runtime.getField(c, "resources", 967890917, true), key)?global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(c, "resources", 967890917, true), key)):new global::haxe.lang.Null<int>(0, true));
								global::haxe.root.Reflect.setField(global::haxe.lang.Runtime.getField(c, "resources", 967890917, true), key, ((object) (( prev.value + global::haxe.lang.Null<object>.ofDynamic<int>(global::haxe.root.Reflect.field(global::haxe.lang.Runtime.getField(b, "resources", 967890917, true), key)).value )) ));
							}
						}
						
					}
					else
					{
						// A top-level field absent from c starts at 0. A present one is converted
						// with toInt before Runtime.plus adds b's value, so xp 5 plus xp 2 gives
						// 7.
						global::haxe.root.Reflect.setField(c, field, global::haxe.lang.Runtime.plus(((global::haxe.lang.Runtime.eq(global::haxe.root.Reflect.hasField(c, field), true)?((object) (global::haxe.lang.Runtime.toInt(global::haxe.root.Reflect.field(c, field))) ):((object) (0) ))), ((object) (global::haxe.root.Reflect.field(b, field)) ))) ;
					}
					
				}
				
			}
			
			return ((object) (c) );
		}
		
		
		/// <summary>
		/// Only four top-level names are checked; energy and the nested resources object are not. A
		/// name appears in the result only when one has it, even if the difference is 0.
		/// </summary>
		public static   object calcPositiveDiff(object one, object other)
		{
			object result = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
			{
				int _g1 = 0;
				global::haxe.root.Array<object> _g = new global::haxe.root.Array<object>(new object[]{"xp", "food", "game_balance", "real_balance"});
				while (_g1 < _g.length)
				{
					string resourceName = global::haxe.lang.Runtime.toString(_g[_g1]);
					++ _g1;
					if (global::haxe.root.Reflect.hasField(one, resourceName))
					{
						global::haxe.root.Reflect.setField(result, resourceName, ((object) (global::mimevel.ResourcesTools.calcPositiveDiffForResource(((object) (one) ), ((object) (other) ), resourceName)) ));
					}
					
				}
				
			}
			
			return ((object) (result) );
		}
		
		
		/// <summary>
		/// Returns 0 when one lacks the resource or holds 0, and one's value when other lacks it.
		/// Otherwise it returns the difference truncated to int and clamped at 0: food 10 against 4
		/// gives 6, and against 12 gives 0.
		/// </summary>
		public static   int calcPositiveDiffForResource(object one, object other, string resourceName)
		{
			if (( ! global::haxe.root.Reflect.hasField(one, resourceName) || global::haxe.lang.Runtime.eq(((object) (global::haxe.root.Reflect.field(one, resourceName)) ), 0) ))
			{
				return 0;
			}
			
			if (( ! global::haxe.root.Reflect.hasField(other, resourceName) ))
			{
				return global::haxe.lang.Runtime.toInt(((object) (global::haxe.root.Reflect.field(one, resourceName)) ));
			}
			
			int diff = ((int) (( global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(one, resourceName)) - global::haxe.lang.Runtime.toDouble(global::haxe.root.Reflect.field(other, resourceName)) )) );
			if (diff > 0)
			{
				return diff;
			}
			
			return 0;
		}
		
	}
}
