/*
 * Loads the key_map text asset into storage and completes when the load callback fires, ignoring
 * the asset passed to it.
 */
using UnityEngine;

public class LoadLocaleKeyMapTask : ContainerAsyncTask
{
    public LoadLocaleKeyMapTask()
    {
    }

    public override void Start()
    {
        base.Start();
        ResourceStorage.Instance.GetUnsafe<TextAsset>("key_map", textAsset => CallComplete());
    }
}
