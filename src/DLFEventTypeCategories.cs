/// <summary>
/// Holds string constants that name event categories: main and battle scene loading and unloading,
/// battle object loading, fight start and finish, a change-team button, an enemy fight button and
/// the not-enough-energy window. Each value is the lower-case form of its constant's name.
/// </summary>
public class DLFEventTypeCategories
{
	public const string MAIN_SCENE_UNLOADING_START = "main_scene_unloading_start";

	public const string MAIN_SCENE_UNLOADING_END = "main_scene_unloading_end";

	public const string BATTLE_SCENE_LOADING_START = "battle_scene_loading_start";

	public const string BATTLE_SCENE_LOADING_END = "battle_scene_loading_end";

    public const string CHANGE_TEAM_BUTTON_CLICKED = "change_team_button_clicked";

    public const string NOT_ENOUGH_ENERGY_WINDOW = "not_enough_energy_window";

	public const string BATTLE_SCENE_OBJECTS_LOADING_START = "battle_scene_objects_loading_start";

	public const string BATTLE_SCENE_OBJECTS_LOADING_END = "battle_scene_objects_loading_end";

	public const string FIGHT_STARTED = "fight_started";

	public const string FIGHT_FINISHED = "fight_finished";

	public const string BATTLE_SCENE_UNLOADING_START = "battle_scene_unloading_start";

	public const string BATTLE_SCENE_UNLOADING_END = "battle_scene_unloading_end";

	public const string ENEMY_FIGHT_BUTTON_CLICKED = "enemy_fight_button_clicked";
}
