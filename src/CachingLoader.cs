/*
 * Caches loaded resources by URL, one Loader per URL, and passes each result to every receiver
 * subscribed before it arrived. Loaders sit in the dictionary, and their URLs sit in loadingPool
 * in creation order. When the pool reaches Size, LoadResource evicts the oldest loader without
 * receivers, or failing that every loader without receivers, and drops the request if none can go.
 * Unsubscribe removes a receiver and drops loaders left with neither data nor receivers. After
 * Dispose both collections are null, and LoadResource and Unsubscribe return without doing
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CachingLoader<T> : IDisposable where T : UnityEngine.Object
{
    /// <summary>
    /// Keyed by URL; each key also appears once in loadingPool, since both are added in
    /// LoadResource and removed together in RemoveLoader.
    /// </summary>
    private Dictionary<string, Loader<T>> loaders;
    /// <summary>
    /// URLs in the order their loaders were created; the first node is the first eviction
    /// candidate.
    /// </summary>
    private LinkedList<string> loadingPool;

    /// <summary>
    /// Starts the request in its constructor and stores receivers until the data arrives; after
    /// that, new receivers are served at once and not stored.
    /// </summary>
    private class Loader<TData> : IDisposable where TData : UnityEngine.Object
    {
        private List<IDataReceiver<TData>> receivers;

        public Loader(string _url)
        {
            Url = _url;
            receivers = new List<IDataReceiver<TData>>();
            // Creating a Loader is what starts the load; receivers is initialized on the line
            // above, so the callback finds a list even if it fires during this call.
            ResourceStorage.Instance.GetUnsafe<TData>(Url, OnDataReceive);
        }

        /// <summary>
        /// Возвращает данные если он были загружены
        /// </summary>
        public TData Data
        {
            get;
            private set;
        }

        public string Url
        {
            get;
            private set;
        }

        public void AddReceiver(IDataReceiver<TData> _receiver)
        {
            // Once data is present the receiver is served immediately and never recorded, so it
            // cannot trip the duplicate check.
            if (Data != null)
            {
                _receiver.OnDataReceive(Data);
            }
            else
            {
                if (HasReceiver(_receiver))
                {
                    throw new Exception("Duplicate subscription");
                }

                receivers.Add(_receiver);
            }
        }

        public void RemoveReceiver(IDataReceiver<TData> _receiver)
        {
            receivers.Remove(_receiver);
        }

        public bool HasReceiver(IDataReceiver<TData> _receiver)
        {
            return receivers.Contains(_receiver);
        }

        public bool HasReceivers
        {
            get { return receivers.Count > 0; }
        }

        private void OnDataReceive(TData _data)
        {
            // Dispose sets receivers to null, so a result arriving after disposal is dropped.
            if (receivers == null)
            {
                // compoment disposed
                return;
            }

            Data = _data;

            foreach (var receiver in receivers)
            {
                receiver.OnDataReceive(Data);
            }

            // Delivery clears the receivers, so every loaded loader reports HasReceivers false and
            // becomes evictable by TryRemoveLoader.
            receivers.Clear();
        }

        public void Dispose()
        {
            Url = null;
            Data = null;
            receivers = null;
        }
    }

    /// <param name="_size">Размер буфера.</param>
    public CachingLoader(int _size)
    {
        if (_size <= 0)
        {
            throw new ArgumentOutOfRangeException("_size", "Textures cache size must be more than zero");
        }

        Size = _size;

        loaders = new Dictionary<string, Loader<T>>();
        loadingPool = new LinkedList<string>();
    }

    /// <summary>
    /// Количество текстур, которые могут находиться в буфере.
    /// </summary>
    public int Size { get; set; }

    /// <summary>
    /// Запрашивает текстуру с заданным urlом.
    /// </summary>
    /// <param name="_url">URL необходимой текстуры.</param>
    /// <param name="_textureReceiver">Обработчик загруженной текстуры</param>
    public void LoadResource(string _url, IDataReceiver<T> _textureReceiver)
    {
        if (_url == null)
        {
            throw new ArgumentNullException("_url");
        }

        // Both are null after Dispose; requests are then ignored without error.
        if (loaders == null || loadingPool == null)
        {
            return;
        }

        Loader<T> loader;

        if (!loaders.TryGetValue(_url, out loader))
        {
            // Example: with Size 2 and URLs a and b cached, requesting c first tries to evict a;
            // if a still has waiting receivers, every URL is tried.
            if (Size <= loadingPool.Count)
            {
                if (!TryRemoveLoader(loadingPool.First.Value))
                {
                    var anyRemoved = false;

                    // Iterates a copy because TryRemoveLoader removes nodes from loadingPool.
                    var stable = new LinkedList<string>(loadingPool);
                    foreach (var id in stable)
                    {
                        // The call sits before || so it runs for every id, removing all loaders
                        // without receivers rather than stopping at the first.
                        anyRemoved = TryRemoveLoader(id) || anyRemoved;
                    }

                    if (!anyRemoved)
                    {
                        // не удалось разгрузить, новые данные не запрашиваем
                        return;
                    }
                }
            }

            loader = new Loader<T>(_url);
            loaders.Add(_url, loader);
            loadingPool.AddLast(_url);
        }

        // An existing loader is reused, so several receivers for the same URL share one request.
        loader.AddReceiver(_textureReceiver);
    }

    /// <param name="_textureReceiver">Обработчик загруженной текстуры</param>
    /// <param name="_url">URL текстуры. Если null, то данные будут отвязаны от _textureReceiver 
    /// из всех коллекций</param>
    public void Unsubscribe(IDataReceiver<T> _textureReceiver, string _url = null)
    {
        if (_textureReceiver == null)
        {
            throw new ArgumentNullException("_textureReceiver");
        }

        if (loaders == null)
        {
            return;
        }

        if (_url == null)
        {
            // A null URL detaches the receiver from every loader; values are copied to an array
            // because SoftRemoveReceiver can remove loaders from the dictionary.
            var stable = loaders.Values.Select(x => x).ToArray();
            foreach (var loader in stable)
            {
                SoftRemoveReceiver(loader, _textureReceiver);
            }
        }
        else if (loaders.ContainsKey(_url))
        {
            SoftRemoveReceiver(loaders[_url], _textureReceiver);
        }
    }

    /// <summary>
    /// Removes the receiver and the loader(if loader has no receiver and has no data).
    /// </summary>
    private void SoftRemoveReceiver(Loader<T> _loader, IDataReceiver<T> _textureReceiver)
    {
        if (_loader != null && _loader.HasReceiver(_textureReceiver))
        {
            _loader.RemoveReceiver(_textureReceiver);
        }

        // Loaders that already hold data stay cached without receivers; only the pool limit in
        // LoadResource evicts them.
        if (_loader.Data == null &&
            !_loader.HasReceivers)
        {
            // remove loader that has no data
            // And has no receivers to receive it in future
            RemoveLoader(_loader);
        }
    }

    private bool TryRemoveLoader(string _url)
    {
        Loader<T> loader;
        if (loaders.TryGetValue(_url, out loader))
        {
            // Only loaders with no waiting receivers are evicted, so a pending request that still
            // has subscribers is never cancelled here.
            if (!loader.HasReceivers)
            {
                RemoveLoader(loader);
                return true;
            }
        }

        return false;
    }

    private void RemoveLoader(Loader<T> _loader)
    {
        var loaderUrl = _loader.Url;

        loadingPool.Remove(loaderUrl);
        loaders.Remove(loaderUrl);

        // Disposing nulls the loader's receiver list, so a result that still arrives for it is
        // ignored.
        _loader.Dispose();
    }

    public void Dispose()
    {
        if (loaders != null)
        {
            foreach (var loader in loaders.Values)
            {
                loader.Dispose();
            }

            loaders = null;
        }

        loadingPool = null;
    }
}
