namespace mimevel._DefTypes
{
	/// <summary>
	/// The rarity names of the definitions, from the lowest to the highest.
	/// </summary>
	public class Rarity_Impl_
	{
		
		public static global::haxe.root.Array<object> order = new global::haxe.root.Array<object>(new object[]{"common", "uncommon", "rare", "magnificent", "unique", "epic", "legendary", "mythical"});
		
	}
}
