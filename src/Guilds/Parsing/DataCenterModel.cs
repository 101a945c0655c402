namespace Guilds.Parsing
{
	/// <summary>
	/// Base class for all data center models
	/// </summary>
	public abstract class DataCenterModel : ActiveModel, IDataCenterModel 
	{
		/// <summary>
		/// Each data center model defines how it resets its own state.
		/// </summary>
		public abstract void Clear();

		public DataCenterModel(IServiceContainer container) : base(container) {}
	}
}
