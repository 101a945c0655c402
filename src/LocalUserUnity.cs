/*
 * Local user for non-native runs that builds its list of social networks from the configured
 * platform and answers identity questions locally. OnContainerSet starts the list with DEV and FB
 * and adds one platform network for iOS, Android or Wp. The user id is the device's unique
 * identifier, and game-center friends come back at once as an empty list. SocialCode maps a
 * game-center login to the platform network and falls back to DEV otherwise.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core.Config;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class LocalUserUnity : LocalUserIos
{
    public LocalUserUnity()
    {
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        _socials = new List<SocialNetwork>() { SocialNetwork.DEV, SocialNetwork.FB };
        DebugLogs.D.Log("Social", "Local User Unity created with platform : " + this.Use<IConfig>().PlatformId);

        switch (this.Use<IConfig>().PlatformId)
        {
            case RunPlatform.iOS:
                _socials.Add(SocialNetwork.GC);
                break;
            case RunPlatform.Android:
                _socials.Add(SocialNetwork.GGS);
                break;
            case RunPlatform.Wp:
                _socials.Add(SocialNetwork.WP);
                break;
        }
    }

    public override void GetGameCenterFriends(Action<List<IUserProfile>> onFriendsLoaded)
    {
        onFriendsLoaded(new List<IUserProfile>());
    }

    public override string id
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
    
    public override SocialNetwork SocialCode
    {
        get
        {
            if (AuthenticatedInGameCenter)
            {
                switch (this.Use<IConfig>().PlatformId)
                {
                    case RunPlatform.iOS:
                        return SocialNetwork.GC;
                    case RunPlatform.Android:
                        return SocialNetwork.GGS;
                    case RunPlatform.Wp:
                        return SocialNetwork.WP;
                    // Platforms outside the three cases defer to the base class even when the user
                    // is authenticated.
                    default:
                        return base.SocialCode;
                }
            }

            return SocialNetwork.DEV;
        }
    }
}
