/*
 * Resource manager that tries to load the internal manifest once its container is set, and answers
 * unload questions from Manifest: immediate unload as the manifest reports it, and unload allowed
 * only for names not marked load-on-start.
 */
using UnityEngine;

namespace DLResources.Loading.CDN
{
    public class CDNResourceManager : ResourceManagerBase
    {
        public CDNResourceManager()
        {
        }

        public override void OnContainerSet()
        {
            base.OnContainerSet();
            TryLoadInternalResourceManifest();
        }

        public override void StartLoadManifest()
        {
            base.StartLoadManifest();
        }


        public override bool NeedUnloadImmediately(string name)
        {
            return Manifest.NeedUnloadImmediatly(name);
        }


        public override bool AllowUnload(string name)
        {
            return !Manifest.IsAnyLoadOnStart(name);
        }
    }
}
