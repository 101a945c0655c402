public interface IScenesController : IServiceBase 
{
	/// <summary>
	/// Switchs the scene to.
	/// </summary>
	void SwitchSceneTo(GameScene toScene);

	/// <summary>
	/// Contains current scene.
	/// </summary>
	GameScene CurrentScene { get; }

	/// <summary>
	/// Contains name of the previous scene.
	/// </summary>
	GameScene PreviousScene { get; }

	/// <summary>
	//  Contins current scene view model
	/// </summary>
	ISceneViewModel CurrentSceneViewModel { get; }

	/// <summary>
	/// Loading state of the scene switch, read alongside CurrentSceneViewModel.
	/// </summary>
	LoadingSceneSate State { get; }
}
