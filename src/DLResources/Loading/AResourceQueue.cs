/*
 * Abstract base for resource loading queues. Subclasses supply the capacity, the start of a load,
 * the listeners, Update and Uninit. They report results through the protected Invoke helpers,
 * which raise OnFailed or OnLoaded only when someone has subscribed.
 */
namespace DLResources.Loading
{
    using System;

    /// <summary>
    /// Base of resource queues: the dispatcher events and the members each queue implements.
    /// </summary>
    public abstract class AResourceQueue : ServiceBase, IResourceDispatcher
    {
        public event Action OnFailed;

        public event Action<OneRes> OnLoaded;

        public virtual int QueueSize { get; set; }

        public abstract int Count { get; }

        public abstract int FreeSpace { get; }

        /// <summary>
        /// An event cannot be tested for null outside its declaring class, so subclasses use these
        /// to skip work when no one listens.
        /// </summary>
        protected bool OnFailedIsNull
        {
            get { return OnFailed == null; }
        }

        protected bool OnLoadedIsNull
        {
            get { return OnLoaded == null; }
        }

        public abstract bool StartLoadingBundle(OneRes resource, string crc = "");

        public abstract bool AddListener(string name, string resName, Action onDone);

        public abstract void Update();

        public abstract void Uninit();

        protected void InvokeOnFailed()
        {
            if (OnFailed != null)
            {
                OnFailed();
            }
        }

        protected void InvokeOnLoaded(OneRes resource)
        {
            if (OnLoaded != null)
            {
                OnLoaded(resource);
            }
        }
    }
}
