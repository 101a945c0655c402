/*
 * Resettable user group service, initialised with session and user ids, that reports GroupId.
 */
using UnityEngine;

public interface IUserGroup : IResettable, IServiceBase
{
    void GetId(UserGroup.IdCallback callback);
    string GroupId { get; }
    void Init(string sessionId, string userId);
}
