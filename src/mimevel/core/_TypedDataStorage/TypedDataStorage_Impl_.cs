/*
 * Treats a DataStorage as a typed view; _new returns its argument unchanged.
 */
namespace mimevel.core._TypedDataStorage
{
	public sealed class TypedDataStorage_Impl_
	{
		public static   DataStorage _new(DataStorage ds)
		{
			unchecked
			{
				#line 7 "src/mimevel/core/Commands.hx"
				return ds;
			}
			#line default
		}
		
		
	}
}
