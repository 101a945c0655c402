/*
 * Takes snapshots of the reachable object graph and compares each one with the one before it,
 * writing the result to a numbered log file. Each snapshot starts at Container and at every Unity
 * object, follows field references through ReflectUtils.GetAllFieldValues, and groups the nodes it
 * finds by runtime type. A node holds only a weak reference, so taking a snapshot does not keep
 * objects alive, and two nodes are equal when they point at the same object. FullSnap moves the
 * current snapshot to _oldSnapshot, builds a new one, and then runs Compare. Save works only
 * between InitLog and CloseLog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class MemoryProfiler : ServiceBase, IMemoryProfiler
{
    private StreamWriter _logWriter;
    /// <summary>
    /// Passed to GetLogPath and then incremented, so each log file is requested with a new number.
    /// </summary>
    private int _counter = 1;
    
    /// <summary>
    /// Null only until the first FullSnap. That call receives the empty initial _newSnapshot, so
    /// the first comparison lists every node as added.
    /// </summary>
    private Dictionary<Type, HashSet<TreeNode>> _oldSnapshot = null;
    private Dictionary<Type, HashSet<TreeNode>> _newSnapshot = new Dictionary<Type, HashSet<TreeNode>>();
    
    public void FullSnap()
    {
        // A full collection first turns the weak references of unreachable old objects dead, so
        // they are counted as removed.
        GC.Collect();

        _oldSnapshot = _newSnapshot;
        DebugLogs.D.LogError(DateTime.Now.ToLongTimeString(), "SnapShot start");
        
        var r = new List<object>();
        r.Add(Container);
        r.Add(UnityEngine.Object.FindObjectsOfType<UnityEngine.Object>());
        _newSnapshot = new Dictionary<Type, HashSet<TreeNode>>();

        // If the walk fails, the error is logged and the snapshot stays partial; the comparison
        // still runs on it.
        try
        {
            CreateTree(r, null);
        }
        catch (Exception exc)
        {
            DebugLogs.D.LogError("snap exep", exc);
        }

        DebugLogs.D.LogError(DateTime.Now.ToLongTimeString(), "SnapShot finish");

        if (_oldSnapshot != null)
        {
            Compare();
        }
    }

    public void TakeSnapshot()
    {
        InitLog();
        Save(ResourceSnapshot.TakeNow().ToString());
        CloseLog();
    }
    
    private void Compare()
    {
        var dictFirstCount = new Dictionary<Type, int>();
        var dictRemoveFromOldCount = new Dictionary<Type, int>();
        var dictShare = new Dictionary<Type, int>();
        var dictAdds = new Dictionary<Type, int>();
        var dictDiff = new Dictionary<Type, int>();
        var dictAdded = new Dictionary<Type, List<TreeNode>>();
        var dictDontRemoved = new Dictionary<Type, List<TreeNode>>();

        foreach (var type in _oldSnapshot.Keys)
        {
            dictFirstCount[type] = _oldSnapshot[type].Count;
        }

        // Both snapshots are padded with empty sets, so the loop below visits every type that
        // appears in either one.
        foreach (var typeNew in _newSnapshot.Keys)
        {
            if (!_oldSnapshot.ContainsKey(typeNew))
            {
                _oldSnapshot[typeNew] = new HashSet<TreeNode>();
            }
        }

        foreach (var typeOld in _oldSnapshot.Keys)
        {
            // These are old nodes whose objects have since been collected; their number is
            // reported as removed.
            var deadsOld = _oldSnapshot[typeOld].Where(a => !a.Object.IsAlive).ToList();

            if (!_newSnapshot.ContainsKey(typeOld))
            {
                _newSnapshot[typeOld] = new HashSet<TreeNode>();
            }

            dictRemoveFromOldCount[typeOld] = deadsOld.Count;
            dictShare[typeOld] = 0;
            dictAdds[typeOld] = 0;

            // The set is rebuilt instead of calling Remove, because a dead node's hash code has
            // already changed to 0 and Remove would not find it.
            var liveOld = _oldSnapshot[typeOld].Where(a => a.Object.IsAlive).ToList();
            _oldSnapshot[typeOld].Clear();
            _oldSnapshot[typeOld].UnionWith(liveOld);

            foreach (var newNode in _newSnapshot[typeOld])
            {
                var exists = _oldSnapshot[typeOld].Contains(newNode);
                if (exists)
                {
                    dictShare[typeOld]++;
                }
                else
                {
                    dictAdds[typeOld]++;
                    if (!dictAdded.ContainsKey(typeOld))
                    {
                        dictAdded[typeOld] = new List<TreeNode>();
                    }

                    dictAdded[typeOld].Add(newNode);
                }
            }

            // These are old nodes that are still alive but were not reached in the new walk.
            dictDontRemoved[typeOld] = _oldSnapshot[typeOld].Except(_newSnapshot[typeOld]).ToList();

            // Example: 5 new nodes against 4 old nodes, 1 of them dead, gives 5 - 3 = 2.
            dictDiff[typeOld] = _newSnapshot[typeOld].Count - _oldSnapshot[typeOld].Count;
        }

        InitLog();

        Save("______________________________removed by count______");

        // Each section lists types in ascending order of count and skips zero counts.
        foreach (KeyValuePair<Type, int> a in dictRemoveFromOldCount
            .OrderBy(a => a.Value).Where(a => a.Value != 0))
        {
            Save($"{(a.Key.Name)}:{a.Value}");
        }

        Save("_________________________________added by count______");

        foreach (KeyValuePair<Type, int> a in dictAdds.OrderBy(a => a.Value).Where(a => a.Value != 0))
        {
            Save($"{(a.Key.Name)}:{a.Value}");
        }

        Save("_________________________________diff by count______");
        foreach (KeyValuePair<Type, int> a in dictDiff.OrderBy(a => a.Value).Where(a => a.Value != 0))
        {
            Save($"{(a.Key.Name)}:{a.Value}");
        }

        Save("________________________________________________________________________________________");

        int count = 10;

        // Only types that had additions get a detail section, with up to 10 paths for added nodes
        // and up to 10 for retained ones.
        foreach (var key in dictAdded.Keys)
        {
            IEnumerable<TreeNode> list = dictAdded[key].Take(Math.Min(dictAdded[key].Count, count));

            var dontRemoved = dictDontRemoved.ContainsKey(key)
                ? dictDontRemoved[key].Take(Math.Min(dictDontRemoved[key].Count, count))
                : Enumerable.Empty<TreeNode>();

            Save($"____________________________________{key}___________________________________");

            Save($"added:___________________________");

            foreach (var o in list)
            {
                Save(o.Path());
            }

            Save($"dontRemoved :____________________");

            foreach (var o in dontRemoved)
            {
                Save(o.Path());
            }
        }

        CloseLog();
    }

    public TreeNode Find(object o, bool isnew = true)
    {
        // Looks up the set by the runtime type of o; a type that is not in the snapshot makes the
        // dictionary indexer throw.
        var dict = isnew ? _newSnapshot : _oldSnapshot;
        return dict[o.GetType()].FirstOrDefault(a => a.Object.IsAlive && object.Equals(a.Object.Target, o));
    }

    public List<object> GetBySize(IEnumerable<TreeNode> treeNodes)
    {
        // Strings come first, longest first; every other node has length 0 and sorts last.
        return treeNodes.OrderByDescending(a => a.StringLength).Cast<object>().ToList();
    }

    /// <summary>
    /// Depth-first walk. Each object is recorded once, under the first parent that reached it, and
    /// a repeated object is skipped, which also ends cycles.
    /// </summary>
    private void CreateTree(List<object> roots, TreeNode parent)
    {
        foreach (var o in roots)
        {
            // Skipping the profiler itself keeps the walk out of its own snapshot dictionaries.
            if (o == this) continue;
            var type = o.GetType();

            if (!_newSnapshot.ContainsKey(type))
            {
                _newSnapshot[type] = new HashSet<TreeNode>();
            }

            var node = new TreeNode(parent, new WeakReference(o));

            if (_newSnapshot[type].Contains(node))
            {
                continue;
            }

            _newSnapshot[type].Add(node);

            CreateTree(ReflectUtils.GetAllFieldValues(o), node);
        }
    }
    
    #region Log

    public void CloseLog()
    {
        _logWriter.Close();
        _logWriter.Dispose();
        _logWriter = null;
    }

    private void Save(string message)
    {
        _logWriter.WriteLine(message);
    }

    private void Log(string message)
    {
        Debug.LogWarning(message);
    }

    private void InitLog()
    {
        // FileMode.Create overwrites an existing file at that path, and FileShare.ReadWrite lets
        // other readers open the file while it is being written.
        var filename = Use<ILoggerEx>().GetLogPath(_counter++, "memoryProfile.txt", Application.persistentDataPath);

        Log(filename);

        var file = new FileStream(filename, 
            FileMode.Create, 
            FileAccess.Write, 
            FileShare.ReadWrite);

        _logWriter = new StreamWriter(file);
    }

    #endregion

    public enum SearchType
    {
        NewSnap,
        OldSnap,
        Added,
        DontRemoved
    }
    
    [Serializable]
    public class TreeNode
    {
        /// <summary>
        /// The constructor adds at most one parent.
        /// </summary>
        public List<TreeNode> Parents = new List<TreeNode>();
        /// <summary>
        /// A scratch stack that PathFound fills on the node where a search starts and that Path
        /// empties.
        /// </summary>
        private Stack<TreeNode> pathToRoot = new Stack<TreeNode>();
        
        public TreeNode(TreeNode parent, WeakReference o)
        {
            if (parent != null)
            {
                Parents.Add(parent);
            }

            this.Object = o;

            if (o.IsAlive && o.Target != null && o.Target is string)
            {
                StringLength = (o.Target as string).Length;
            }
            else
            {
                StringLength = 0;
            }
        }

        public int StringLength { get; set; }

        public override bool Equals(object obj)
        {
            // Equality compares the referenced objects by identity, so any two nodes whose objects
            // were collected compare equal, because both targets are null.
            if (!(obj is TreeNode)) return false;

            return ReferenceEquals(this.Object.Target, ((TreeNode) obj).Object.Target);
        }

        public override int GetHashCode()
        {
            // The hash code drops to 0 once the object is collected, which is why Compare rebuilds
            // its sets instead of removing entries.
            if (!Object.IsAlive) return 0;
            return Object.Target.GetHashCode();
        }

        public WeakReference Object { get; set; }
        
        public bool PathFound(TreeNode from, int step)
        {
            // A search climbs through parents and records visited nodes on the starting node's
            // stack. The Contains check stops it from looping, and a node without parents counts
            // as the root.
            if (from.pathToRoot.Contains(this)) return false;

            from.pathToRoot.Push(this);

            if (!Parents.Any()) return true;

            foreach (var parent in Parents.Distinct())
            {
                var first = parent.PathFound(from, step + 1);
                if (first)
                {
                    return true;
                }
            }

            // ReSharper disable once InconsistentlySynchronizedField
            from.pathToRoot.Pop();
            return false;
        }
        
        /// <summary>
        /// The root was pushed last, so popping gives "Root=&gt;...=&gt;ThisType" built from each
        /// node's ToString. Popping also empties the stack for the next call.
        /// </summary>
        public string Path()
        {
            bool found = PathFound(this, 0);

            if (!found)
            {
                return "error";
            }

            StringBuilder sb = new StringBuilder();

            while (pathToRoot.Any())
            {
                sb.Append(pathToRoot.Pop());
                if (pathToRoot.Any())
                {
                    sb.Append("=>");
                }
            }

            return sb.ToString();
        }
        
        public override string ToString()
        {
            if (!Object.IsAlive)
            {
                // "x" marks a node whose object has been collected.
                return "x";
            }

            return Object.Target.GetType().ToString();
        }
    }
}
