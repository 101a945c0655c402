/// <summary>
/// Big icon, dialog lines and dialog options for an NPC.
/// </summary>
public interface INpcData
{
	string BigIcon { get; }

	string[] NpcDialogs { get; }

	NPCDialogOptions NpcDialogOptions { get; }
}
