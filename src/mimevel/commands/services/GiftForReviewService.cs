/*
 * Handles a gift-for-review service result in one of two ways. When service_args carries a
 * __give_resource object, its resources are credited with an admin-reward reason and each listed
 * map item is added to item storage. Otherwise the whole args object and the time are passed to
 * the player's giftForReview.start.
 */
using System;
using haxe.lang;
using mimevel.modules;

namespace mimevel.commands.services
{
	public class GiftForReviewService : HxObject
	{
		#region GENERATED_CODE
		
		public GiftForReviewService(haxe.lang.EmptyObject empty)
		{
		}
		
		public GiftForReviewService()
		{
			global::mimevel.commands.services.GiftForReviewService.__hx_ctor_mimevel_commands_services_GiftForReviewService(this);
		}
		
		/// <summary>
		/// Sets the static key name once, when the type is first used.
		/// </summary>
		static GiftForReviewService()
		{
			global::mimevel.commands.services.GiftForReviewService.HACK_GIVE_RESOURCE_FIELD_HACK = "__give_resource";
		}
		
		public static void __hx_ctor_mimevel_commands_services_GiftForReviewService(global::mimevel.commands.services.GiftForReviewService __hx_this)
		{
		}

		
		public virtual   void use_result(object service_args, object client_params, double time)
		{
			if ( haxe.root.Reflect.hasField(service_args, "__give_resource") ){
				object give_resource = global::haxe.root.CopyObject.copyObject<object>(haxe.lang.Runtime.getField(service_args, "__give_resource", 767933724, false));
				if ( haxe.root.Reflect.hasField(give_resource, "resources") ){
					// When essences are present, they are moved into a field named resources
					// inside the resources object, and the essences field is removed before
					// crediting.
					if ( haxe.root.Reflect.hasField(haxe.lang.Runtime.getField(give_resource, "resources", 967890917, true), "essences") ){
						haxe.lang.Runtime.setField(haxe.lang.Runtime.getField(give_resource, "resources", 967890917, true), "resources", 967890917, haxe.lang.Runtime.getField(haxe.lang.Runtime.getField(give_resource, "resources", 967890917, true), "essences", 714040419, false));
						haxe.root.Reflect.deleteField(haxe.lang.Runtime.getField(give_resource, "resources", 967890917, true), "essences");
					}
					
					// The admin-reward reason is built from give_resource.id, and the final flag
					// is passed as true.
					haxe.root.globals.context.player.change_resource_balance(haxe.lang.Runtime.getField(give_resource, "resources", 967890917, true), true, global::mimevel.modules._Reason.Reason_Impl_.createAdminReward(haxe.lang.Runtime.toString(haxe.lang.Runtime.getField(give_resource, "id", 23515, true))), null, ((global::haxe.lang.Null<bool>) (new global::haxe.lang.Null<bool>(true, true)) ));
				}
				
				if ( haxe.root.Reflect.hasField(give_resource, "map_items") ){
					{
						int map_item_index = 0;
						// Each entry is read as a string item sid.
						global::haxe.root.Array<object> map_items = ((global::haxe.root.Array<object>) (((global::haxe.root.Array<object>) (global::haxe.root.Array<object>.__hx_cast<object>(((global::haxe.root.Array) (haxe.lang.Runtime.getField(give_resource, "map_items", 1816058589, true)) ))) )) );
						while (( map_item_index < map_items.length )){
							string map_item_sid = haxe.lang.Runtime.toString(map_items[map_item_index]);
							 ++ map_item_index;
							// Each sid is stored under a fresh key from itemsStorage.incremenId(),
							// as a record tagged "map_item" that holds the sid.
							haxe.root.globals.context.storage.set_property(haxe.lang.Runtime.concat("player.item_storage.items.", haxe.lang.Runtime.toString(((object) (haxe.root.globals.context.player.itemsStorage.incremenId()) ))), new global::haxe.lang.DynamicObject(new int[]{((int) (1826096294) ), ((int) (2027188096) )}, new object[]{((string) ("map_item") ), ((string) (map_item_sid) )}, new int[]{}, new double[]{}));
						}
						
					}
					
				}
				
			}
			else {
				// Without __give_resource, the whole args object goes to giftForReview.start.
				haxe.root.globals.context.player.giftForReview.start(time, service_args);
			}
			
		}
		
		
		/// <summary>
		/// Returns use_result as a closure by its field hash; other fields go to the base class.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash){
				case 744322325:
				{
					return new haxe.lang.Closure(this, "use_result", 744322325);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// dynargs[0] is service_args, [1] is client_params and [2] is time, converted to double;
		/// this path returns null.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash){
				case 744322325:
				{
					this.use_result(((object) (dynargs[0]) ), ((object) (dynargs[1]) ), ((double) (haxe.lang.Runtime.toDouble(dynargs[2])) ));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
		
		/// <summary>
		/// The key name that use_result looks for in service_args.
		/// </summary>
		public static  string HACK_GIVE_RESOURCE_FIELD_HACK;
		
		#endregion
	}
}
