/*
 * Example component: it registers a handler for "news" events, waits one frame at a time until the
 * SocketIOConnection is Ready, then emits one event.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SocketIOConnection))]
public class SocketIOClientExample : MonoBehaviour
{
	IEnumerator Start()
	{
		var io = GetComponent<SocketIOConnection>();

		io.On("news", HandleNewsEvent);

		while (!io.Ready)
			yield return null;

		io.Emit("my other event", "boo!");
	}

	void HandleNewsEvent(SocketIOConnection socket, SocketIOMessage msg)
	{
		DebugLogs.D.Log("Common", "Received Event: " + msg.eventName + "(" + msg.args + ")");
	}
}
