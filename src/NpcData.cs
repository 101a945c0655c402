/*
 * Holds an NPC dialog's big icon, dialog keys and options.
 */
using UnityEngine;

public class NpcData : INpcData
{
	public string BigIcon { get; set; }

	public string[] NpcDialogs { get; set; }

	public NPCDialogOptions NpcDialogOptions { get; set; }
}
