/*
 * Abstract Facebook-capable local user base with no members of its own.
 */
using UnityEngine.SocialPlatforms;



public abstract class LocalUserWP : LocalUserWithFB
{
    protected LocalUserWP()
    {
    }
}
