/*
 * Names the stored item types as string constants set in the static constructor, and converts them
 * to and from forge item types, where only amulet and armor exist, under the same strings.
 */
#pragma warning disable 109, 114, 219, 429, 168, 162
namespace mimevel._StateTypes {
	public sealed class StoredItemType_Impl_ {
		
		public StoredItemType_Impl_() {
		}
		
		public static global::System.String MapItem;
		
		public static global::System.String Armor;
		
		public static global::System.String Amulet;
		
		public static global::System.String BuffedDragon;
		
		/// <summary>
		/// Returns null for any type other than amulet or armor, including null.
		/// </summary>
		public static global::System.String fromForgeItemType(global::System.String type) {
			switch (((global::System.String) (type) )) {
				case @"amulet":case @"armor":
				{
					return ((global::System.String) (type) );
				}
				
				
				default:
				{
					return default(global::System.String);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Unlike fromForgeItemType, throws for map_item, buffed_dragon and any other value, naming
		/// it in the message.
		/// </summary>
		public static global::System.String toForgeItemType(global::System.String type) {
			switch (((global::System.String) (type) )) {
				case @"amulet":case @"armor":
				{
					return ((global::System.String) (type) );
				}
				
				
				default:
				{
					throw global::haxe.lang.HaxeException.wrap(new global::haxe.root.Error(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("Невозможно преобразовать StoredItemType=", ((global::System.String) (type) )), " в ForgeItemType"), default(global::System.String)));
				}
				
			}
			
		}
		
		
		static StoredItemType_Impl_() {
			global::mimevel._StateTypes.StoredItemType_Impl_.MapItem = @"map_item";
			global::mimevel._StateTypes.StoredItemType_Impl_.Armor = @"armor";
			global::mimevel._StateTypes.StoredItemType_Impl_.Amulet = @"amulet";
			global::mimevel._StateTypes.StoredItemType_Impl_.BuffedDragon = @"buffed_dragon";
		}
		
		
	}
}
