/*
 * Keeps pending game actions in order, marks how far a sent batch reaches, and mirrors the list as
 * a JSON snapshot that can be written to and read back from player preferences. Every change to
 * the list goes through SetUpBatchToStore, so the snapshot follows the list, while
 * WriteToLocalDrive persists it only when sending on start is enabled. getActions sets the
 * boundary node, getNewActions moves it, and clearLast drops everything up to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public sealed class BatchStorage : IDisposable
{
	#region private

	private LinkedList<GameAction> _list = new LinkedList<GameAction>();
	/// <summary>
	/// Boundary of the batch in flight: the last node counted as sent, or null when no batch is
	/// marked.
	/// </summary>
	private LinkedListNode<GameAction> _tempNode;

	readonly bool _sendBatchOnStart;
	/// <summary>
	/// Serialized snapshot of the list; null until the first store or clear, an empty string when
	/// the list is empty.
	/// </summary>
	string _batchTempStorage;

	#endregion

	#region public

	public BatchStorage(bool sendBatchOnStart)
	{
		_sendBatchOnStart = sendBatchOnStart;
	}

	#endregion

	#region methods

	public void storeAction(GameAction action)
	{
		if (action == null) {
			throw new ArgumentNullException("action");
		}

		_list.AddLast(action);
		SetUpBatchToStore();
	}

	public int savedActionsLength()
	{
		return _list.Count;
	}

	public List<GameAction> getActions()
	{
		// The boundary is the first shared action if there is one, otherwise the last node; with
		// an empty list it becomes null. The full list is returned either way.
		var result = _list.ToList().FirstOrDefault(a => a.SharedCommand);
		_tempNode = result != null ? _list.Find(result) : _list.Last;

		return formSavedActionsArray();
	}

	public List<GameAction> getNewActions()
	{
		var newActions = new List<GameAction>();
		// Returns the actions after the boundary and advances the boundary to the end, so each
		// action is handed out once. Example: list A,B,C,D with the boundary at B yields C,D and
		// moves the boundary to D.
		var node = _tempNode;
		if (node == null) {
			return newActions;
		}

		while (node.Next != null) {
			newActions.Add(node.Next.Value);
			node = node.Next;
		}

		_tempNode = _list.Last;
		return newActions;
	}

	List<GameAction> formSavedActionsArray()
	{
		return _list.ToList();
	}

	#endregion

	#region saved actions

	public void clearLast()
	{
		// Without a marked boundary nothing is removed.
		if (_tempNode == null) {
			return;
		}
		if (_tempNode == _list.Last) {
			_list = new LinkedList<GameAction>();
			_tempNode = null;
			SetUpBatchToStore();
			return;
		}

		var laterActions = new List<GameAction>();
		// Rebuilds the list from the nodes after the boundary; the boundary is then cleared, as no
		// batch is in flight.
		while (_tempNode.Next != null) {
			laterActions.Add(_tempNode.Next.Value);
			_tempNode = _tempNode.Next;
		}
		_list = new LinkedList<GameAction>(laterActions);
		_tempNode = null;
		SetUpBatchToStore();
	}

	public void Dispose()
	{
		WriteToLocalDrive();
	}

	public List<GameAction> GetStoredBatch()
	{
		var result = new List<GameAction>();
		var actionString = PlayerPreferences.ActionValue;
		if (string.IsNullOrEmpty(actionString)) {
			return result;
		}
		var actionValue = PlayerPreferences.ActionValue;
		var jsonData = (Dictionary<string, object>[]) Utils.JsonUtils.Deserialize(actionValue);
		if (jsonData == null) {
			return result;
		}
		// Entries missing name, params or hash are logged and skipped; long_hash is optional and
		// becomes null when absent.
		foreach (var command in jsonData) {
			if (!command.ContainsKey("name") || !command.ContainsKey("params") || !command.ContainsKey("hash")) {
				DebugLogs.D.LogError("Common", "Invalid GameAction format: " + Utils.JsonUtils.Serialize(command, Formatting.None));
			} else {
				var action = new GameAction
				{
					Name = (string) command["name"],
					Params = (Dictionary<string, object>) command["params"],
					Hash = (string)command["hash"],
					LongHash = command.ContainsKey("long_hash") ? (string)command["long_hash"] : null,
				};

				result.Add(action);
			}
		}
		return result;
	}

	public void ClearStoredBatch()
	{
		PlayerPreferences.ActionValue = string.Empty;
	}

	public void WriteToLocalDrive()
	{
		if (_sendBatchOnStart) {
			PlayerPreferences.ActionValue = _batchTempStorage;
		} else {
			ClearStoredBatch();
		}
	}

	private void SetUpBatchToStore()
	{
		var actions = savedActionsLength() > 0 ? formSavedActionsArray() : new List<GameAction>();
		if (actions.Count > 0) {
			var objects = GameAction.CreateBatchObject(actions, true);
			// Adds long_hash to each serialized object by index, so the batch objects must line up
			// one to one with the actions.
			for (var i = 0; i < actions.Count; i++) {
				objects[i].Add("long_hash", actions[i].LongHash);
			}
			_batchTempStorage = Utils.JsonUtils.Serialize(objects, Formatting.None);
		}
		else {
			// An empty string is what GetStoredBatch treats as no stored batch.
			_batchTempStorage = string.Empty;
		}
	}

	#endregion

    public GameAction GetFirstSharedAction()
    {
        return _list.FirstOrDefault(a => a.SharedCommand);
    }
}
