/*
 * Runs as one queued loading step. Start listens for a session and asks the authentication manager
 * to authenticate. The session handler checks the world session id, initialises the user group
 * with the stored SqSessionId and that id, and requests the group id. The group id callback then
 * completes or fails the task. StartEvent and StopEvent log and time each phase under the event's
 * name.
 */
using Garsatia.SocialManagement;

/// <summary>
/// Signs the player in (a world session from the authentication manager), then asks the server
/// for the player's group; completes when the group id is known.
/// </summary>
public class RequestUserGroupTask : ContainerAsyncTask
{
	public RequestUserGroupTask()
	{
	}

	public override void Start()
	{
		base.Start();

		StartEvent(EvtLoadingSender.LoadingEvent._061_session_recieving);
		var authenticateManager = Container.Use<ISocialNetworkAuthenticateManager>();
		authenticateManager.OnHybridSessionReceived += OnHybridSessionReceived;
		authenticateManager.Authenticate(false);
	}

	public override void Stop()
	{
		Container.Use<ISocialNetworkAuthenticateManager>().OnHybridSessionReceived -= OnHybridSessionReceived;
		base.Stop();
	}

	private void OnHybridSessionReceived(DLSession session)
	{
		// Detached first so the chain runs only once, even if the event fires again.
		Container.Use<ISocialNetworkAuthenticateManager>().OnHybridSessionReceived -= OnHybridSessionReceived;
		StopEvent(EvtLoadingSender.LoadingEvent._061_session_recieving);
		DebugLogs.D.Log("Loading", "Session received: " + session);

		if (string.IsNullOrEmpty(session.SessionId))
		{
			Fail("no world session");
			return;
		}
		UserEventRequest.Init(Container);

		StartEvent(EvtLoadingSender.LoadingEvent._062_transport_creating);
		var userGroup = Container.Use<IUserGroup>();
		userGroup.Init(PlayerPreferences.SqSessionId, session.SessionId);
		StopEvent(EvtLoadingSender.LoadingEvent._062_transport_creating);

		// CreateSharedControllerTask ends this event once the group is used.
		StartEvent(EvtLoadingSender.LoadingEvent._063_group_request);
		userGroup.GetId(OnGroupId);
	}

	private void OnGroupId(string groupId)
	{
		// Only null means failure; an empty id still completes the task.
		if (groupId == null)
		{
			Fail("group request failed");
			return;
		}

		DebugLogs.D.Log("Loading", "User group: " + groupId);
		CallComplete();
	}

	/// <summary>
	/// Any failure shows the connection-lost dialog and force-stops the queue, so CallComplete is
	/// never reached on that path.
	/// </summary>
	private void Fail(string reason)
	{
		DebugLogs.D.LogError("Loading", "RequestUserGroupTask: " + reason);
		Container.Use<ISceneUpdater>().ShowErrorDialog("internetConnectionLostMessage", null, ServerError.SERVER_REQUEST_FAILED, Container.Use<ISceneUpdater>().ErrorDialogOkPressedHandler);
		Queue.ForceStop();
		ClearCallbacks();
	}

	private static void StartEvent(EvtLoadingSender.LoadingEvent loadingEvent)
	{
		UserEventLog.LogEvent(UserEventType.loading_evt, null, loadingEvent.ToString(), "000", "0");
		TimeTracker.Instance.Start(loadingEvent.ToString());
	}

	private static void StopEvent(EvtLoadingSender.LoadingEvent loadingEvent)
	{
		// The elapsed time comes from the timer that StartEvent opened under the same name, so
		// each StopEvent needs a matching earlier StartEvent.
		UserEventLog.LogEvent(UserEventType.loading_evt, null, loadingEvent.ToString(), "100",
			TimeTracker.Instance.End(loadingEvent.ToString()).ToString());
	}
}
