/*
 * Credits a resource bundle picked out of a rewards object by field name to the player, then shows
 * resource effects for an item. add is the only method. The two overrides let the Haxe runtime
 * fetch add as a closure and call it by name hash, converting each dynamic argument to its
 * parameter type.
 */
using System;
namespace mimevel.modules {
	public class Rewards : haxe.lang.HxObject {
		public Rewards(haxe.lang.EmptyObject empty) {
		}
		public Rewards() {
			unchecked {
				#line 21 "src/mimevel/modules/Rewards.hx"
				Rewards.__hx_ctor_mimevel_modules_Rewards(this);
			}

			#line default
		}
		
		
		public static void __hx_ctor_mimevel_modules_Rewards(Rewards __hx_this) {
		}
		
		
		/// <summary>
		/// Does nothing when rewards is null or lacks field. Otherwise rewards[field] is used as
		/// the resource object; for example, field "harvest" on { harvest: { food: 10 } } credits {
		/// food: 10 }.
		/// </summary>
		public virtual void add(int itemId, object rewards, string field, global::haxe.root.Array<object> reason, global::haxe.lang.Null<int> showDropsMask) {
			unchecked {
				#line 21 "src/mimevel/modules/Rewards.hx"
				// An absent showDropsMask becomes 2; an explicit value, including 0, is kept.
				int showDropsMask1 = ( (( ! (showDropsMask).hasValue )) ? (2) : (showDropsMask).value );
				#line 22 "src/mimevel/modules/Rewards.hx"
				if (rewards != default(object) && global::haxe.root.Reflect.hasField(rewards, field)) {
					object resource_type = global::haxe.root.Reflect.field(rewards, field);
					// The credit and the effect use the same extracted object, so the effect
					// reflects exactly what was credited.
					global::haxe.root.globals.context.player.change_resource_balance(resource_type, true, reason, default(global::haxe.root.Array<object>), new global::haxe.lang.Null<bool>(true, true));
					global::haxe.root.globals.context.visualEffect.showResourceEffects(itemId, resource_type, showDropsMask1);
				}
				
			}

			#line default
		}
		
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			unchecked {
				#line 21 "src/mimevel/modules/Rewards.hx"
				switch (hash) {
					case 4846113:
					{
						#line 21 "src/mimevel/modules/Rewards.hx"
						return new global::haxe.lang.Closure(this, "add", 4846113);
					}
					
					
					default:
					{
						#line 21 "src/mimevel/modules/Rewards.hx"
						return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
					}
					
				}
				#line 21 "src/mimevel/modules/Rewards.hx"
			}

			#line default
		}
		
		
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			unchecked {
				#line 21 "src/mimevel/modules/Rewards.hx"
				switch (hash) {
					case 4846113:
					{
						#line 21 "src/mimevel/modules/Rewards.hx"
						// The fifth argument goes through Null.ofDynamic, so a null value arrives
						// with no value and add falls back to mask 2.
						this.add(global::haxe.lang.Runtime.toInt(dynargs[0]), ((object) (dynargs[1]) ), global::haxe.lang.Runtime.toString(dynargs[2]), ((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (dynargs[3]) ))) ), ((global::haxe.lang.Null<int>) (global::haxe.lang.Null<object>.ofDynamic<int>(dynargs[4])) ));
						break;
					}
					
					
					default:
					{
						#line 21 "src/mimevel/modules/Rewards.hx"
						return base.__hx_invokeField(field, hash, dynargs);
					}
					
				}
				#line 21 "src/mimevel/modules/Rewards.hx"
				return null;
			}

			#line default
		}
	}
}
