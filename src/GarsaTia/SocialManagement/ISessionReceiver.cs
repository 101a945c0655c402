/*
 * A session service with methods to create, get and set hybrid sessions, copy a world between two
 * sessions and cancel a task, alongside events that carry sessions, tasks, id types or ids.
 */
using System;

namespace Garsatia.SocialManagement
{
	public interface ISessionReceiver : IServiceBase
	{
		event Action<IdType,  string>	OnHandleEmptyWorld;
		event Action			OnAuthFailed;
		event Action<ATask>		OnSetHybridCancelled;
		event Action<ATask>		OnSetHybridFailed;
		event Action<DLSession> OnCreateHybrid;
		event Action<DLSession> OnGetHybrid;
		event Action			OnSetHybrid;
		event Action<string, DLSession, DLSession> OnCopyWorld;
		void CreateHybrid(IdType  type, string id, bool isFacebook = false);
		void GetHybrid   (IdType  type, string id, bool isFacebook = false);
		void SetHybrid   (string taskSessionId, IdType  type);
		void CopyWorld(DLSession typeFrom, DLSession typeTo, string id);
		void OnCancel(ATask task);
	}
}
