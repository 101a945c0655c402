namespace mimevel.core
{
	/// <summary>
	/// A command object; Executors creates one per run and casts it to ICommand&lt;object&gt;.
	/// </summary>
	public interface ICommand : global::haxe.lang.IHxObject
	{
		object mimevel_core_ICommand_cast<T_c>();
		
	}
	
	
	/// <summary>
	/// The typed form of ICommand: runs the command with its parameters.
	/// </summary>
	public interface ICommand<T> : global::haxe.lang.IHxObject, global::mimevel.core.ICommand
	{
		void execute(T args);
		
	}
}
