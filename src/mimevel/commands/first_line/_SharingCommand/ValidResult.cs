/*
 * Enumerates the outcomes of the sharing check as a runtime parameter enum: Success at index 0 and
 * Skip at index 1 are shared instances without parameters, while Failure at index 2 is built anew
 * per call with its reason in params[0]. getTag maps an index back to its name through
 * __hx_constructs, whose order must match those indexes.
 */
using haxe.lang;
namespace mimevel.commands.first_line._SharingCommand{
	/// <summary>
	/// Результат валидации
	/// </summary>
	public class ValidResult : global::haxe.lang.ParamEnum
	{
		public    ValidResult(int index, object[] @params) : base(index, @params)
		{
		}
		
		public static readonly string[] __hx_constructs = new string[]{"Success", "Skip", "Failure"};

		
		public static readonly  mimevel.commands.first_line._SharingCommand.ValidResult Success = new mimevel.commands.first_line._SharingCommand.ValidResult(0, null);
		
		public static readonly  mimevel.commands.first_line._SharingCommand.ValidResult Skip = new mimevel.commands.first_line._SharingCommand.ValidResult(1, null);
		
		public static   mimevel.commands.first_line._SharingCommand.ValidResult Failure(string reason)
		{
			return new mimevel.commands.first_line._SharingCommand.ValidResult(2, new object[]{reason});
		}
		
		public override   string getTag()
		{
			return mimevel.commands.first_line._SharingCommand.ValidResult.__hx_constructs[this.index];
		}
		
		
	}
}
