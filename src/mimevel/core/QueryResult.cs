using haxe.lang;
namespace mimevel.core
{
	/// <summary>
	/// Two-case tagged value: Result carries any object and Error carries an Error. Each case
	/// stores its payload as the single element of params.
	/// </summary>
	public class QueryResult : haxe.lang.ParamEnum
	{
		public QueryResult(int index, object[] @params) : base(index, @params)
		{
		}
		
		
		/// <summary>
		/// Entry order must match the indices that Result (0) and Error (1) pass, because getTag
		/// reads this array by index.
		/// </summary>
		public static readonly string[] __hx_constructs = new string[] { ((string) ("Result") ), ((string) ("Error") ) };
		
		
		public static mimevel.core.QueryResult Result(object result)
		{
			return new mimevel.core.QueryResult(((int) (0) ), new object[]{((object) (result) )});
		}
		
		
		public static mimevel.core.QueryResult Error(haxe.root.Error error)
		{
			return new mimevel.core.QueryResult(((int) (1) ), new object[]{((haxe.root.Error) (error) )});
		}
		
		
		public override   string getTag()
		{
			// For example, a value built by Error has index 1 and returns "Error".
			return mimevel.core.QueryResult.__hx_constructs[this.index];
		}
		
	}
}
