/*
 * Provides a static cast helper for ICommand that returns null when given null.
 */
namespace mimevel.core
{
	public class ICommand__Statics_
	{
		
		public static   object __hx_cast<T_c_c>(mimevel.core.ICommand me)
		{
			unchecked
			{
				return me == null?null:me.mimevel_core_ICommand_cast<T_c_c>();
			}
			#line default
		}
		
	}
}
