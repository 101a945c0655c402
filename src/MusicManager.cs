/*
 * Sound manager whose only own member is its identifier "sound_manager".
 */
using UnityEngine;

[InstantiateAtRegister]
[CreateMonoObject("MusicManager", true)]
public class MusicManager : SoundManager, IResettable, IMusicManager
{
    public override string Id
    {
        get { return "sound_manager"; }
    }
}
