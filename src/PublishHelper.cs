/*
 * Static front end that resolves services from the container stored by Init and forwards story,
 * post and request publishing to ISocialReportManager. Init must run before any method that uses
 * the container.
 */
using System;
using Garsatia.SocialManagement;
using Newtonsoft.Json;
using UnityEngine;
using Utils;
using System.Collections.Generic;

public static class PublishHelper
{
	private static IServiceContainer _container;

	public static void Init(IServiceContainer container)
	{
		_container = container;
	}

	public static void PublishStory(StreamReason reason, string actionId, bool _explicit = false)
	{
		IDataCenter dataCenter = _container.Use<IDataCenter>();
		ISocialReportManager _srm = _container.Use<ISocialReportManager>();

		ActivityStory story = dataCenter.Definitions.GetActivityStory(reason);
		// Reasons that have no ActivityStory definition are dropped silently.
		if (story != null)
			_srm.PublishToFacebookFeed(story, reason, actionId, _explicit);
	}

	public static void PublishStory(StreamReason reason, Dictionary<string, object> _params)
	{
		IDataCenter dataCenter = _container.Use<IDataCenter>();
		ISocialReportManager _srm = _container.Use<ISocialReportManager>();

		ActivityStory story = dataCenter.Definitions.GetActivityStory(reason);
		if (story != null)
		{
			// The parameters travel as compact JSON in the actionId argument.
			string customParams = Utils.JsonUtils.Serialize(_params, Newtonsoft.Json.Formatting.None);
			_srm.PublishToFacebookFeed(story, reason, customParams);
		}
	}
	
	public static void PublishStory(string reason, Dictionary<string, object> _params)
	{
		// The name is upper-cased before parsing, so "foo" parses as FOO; a name with no matching
		// StreamReason makes Enum.Parse throw ArgumentException.
		PublishStory((StreamReason)Enum.Parse(typeof(StreamReason), reason.ToUpper()), _params);
	}

	public static void PublishStory(string reason, string _params)
	{
		// Resolves to the overload that takes an action id, so _params is passed as that id
		// without JSON encoding.
		PublishStory((StreamReason)Enum.Parse(typeof(StreamReason), reason.ToUpper()), _params);
	}

	public static void PublishAchievement(string achievementId, StreamReason reason)
	{
		string postType = StreamPost.AttachedStory.ReasonToPostType(reason);
		// Application.ExternalCall invokes a JavaScript function on the hosting web page; the same
		// post type is then logged.
		Application.ExternalCall("PublishAchievement", achievementId, postType);


		// The string from GetStringMd5 is cut to its first 16 characters for the event log.
		string publishParam = UserEventRequest.GetStringMd5("achievement" + achievementId).Substring(0, 16);
		UserEventLog.LogEvent(UserEventType.pst, null, publishParam, "OG", postType);
	}

	public static void PublishPost(PublishDefinition streamDefinition, StreamReason streamReason, string actionId = "")
	{
		ISocialReportManager _srm = _container.Use<ISocialReportManager>();

		StreamPost def = streamDefinition as StreamPost;
		if (def != null && def.Story != null)
		{
			// A StreamPost with an attached story publishes that story first; the definition
			// itself is published either way, never as explicit.
			PublishStory(def.Story.Reason, def.Story.ActionId, def.Story.Explicit);
		}
		_srm.PublishToFacebookFeed(streamDefinition, streamReason, actionId, false);
	}

	public static void SendRequest(string message, string userId, string actionId = null, string objectId = null)
	{
		ISocialReportManager _srm = _container.Use<ISocialReportManager>();
		_srm.SendRequest(message, userId, actionId, objectId);
	}
}
