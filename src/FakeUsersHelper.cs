/*
 * Reads test-only fake friend data from a scene object named FakeUsersContainer. When no such
 * object with that component exists, every property falls back to empty values, so callers need no
 * special handling.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FakeUsersHelper
{
    #region Public const fields

    public const string FakeUsersDefine = @"USE_FAKE_FRIENDS";
    public const string ContainerName = "FakeUsersContainer";
    public const int ShortSocialIdLength = 3;

    #endregion

    #region Public properties

    public static readonly List<string> ProdNames = new List<string>() { @"mimevel_beta", @"mimevel_int_prod", @"mimevel_kakao_prod" };

    /// <summary>
    /// True only when a GameObject with this name is found and carries a FakeUsersContainer
    /// component. The scene is searched on every read.
    /// </summary>
    public static bool FakeUsersEnabled
    {
        get
        {
            GameObject go = GameObject.Find(ContainerName);
            if (go != null)
            {
                FakeUsersContainer fakeUsersContainer = go.GetComponent<FakeUsersContainer>();
                return fakeUsersContainer != null;
            }

            return false;
        }
    }

    /// <summary>
    /// Returns an empty string when fake users are off.
    /// </summary>
    public static string ActiveLinkId
    {
        get
        {
            if (FakeUsersEnabled)
            {
                return GameObject.Find(ContainerName).GetComponent<FakeUsersContainer>().ActiveLinkId;
            }

            return string.Empty;
        }
    }

    public static List<string> FriendsSocialIds
    {
        get
        {
            if (FakeUsersEnabled)
            {
                FakeUsersContainer fakeUsersContainer =
                    GameObject.Find(ContainerName).GetComponent<FakeUsersContainer>();

                // Keeps the enabled users whose LinkId differs from the active one and returns
                // their social ids. ActiveLinkId is re-read inside the lambda, which repeats the
                // scene search for each user.
                return fakeUsersContainer.FakeUsers.Where(u => u.Enabled && u.LinkId != ActiveLinkId).
                    Select(u => u.SocialId).ToList();
            }

            return new List<string>();
        }
    }

    #endregion
}
