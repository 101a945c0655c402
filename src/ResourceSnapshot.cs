/*
 * Captures every loaded Unity object at one moment, groups the objects by exact runtime type into
 * ObjectCounter instances that record each instance's name and runtime size, and stores process
 * memory figures in MemInfo. Each snapshot owns a FullDifferenceInfo that compares it type by type
 * with another snapshot, giving per-type and per-name count and byte deltas. TakeNow fills that
 * comparison against nothing, and SetPrevious refills it against an earlier snapshot. ToString
 * prints the difference in megabytes. LogMemoryRes and TypeInfo log live per-type totals without
 * touching snapshot state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Tools;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Снимок состояния ресурсов, загруженных в игру
/// </summary>
public class ResourceSnapshot : IDifference
{
	/// <summary>
	/// Keyed by obj.GetType(), so a Texture2D is counted under Texture2D and not under its base
	/// types.
	/// </summary>
	private readonly Dictionary<Type, ICounter> _info = new Dictionary<Type, ICounter>();
    /// <summary>
    /// Created once and refilled in place by FillDifference, so callers holding
    /// DifferenceWithPrevious see later refills.
    /// </summary>
    private readonly FullDifferenceInfo _differenceWithPrevious = new FullDifferenceInfo();

	private ResourceSnapshot()
	{
		UnityTime = Time.time;
		RealTime = DateTime.Now;
	}

	/// <summary>
	/// Type name to object count and total bytes, taken straight from each counter.
	/// </summary>
	public Dictionary<string, MemCount> GetCountByNameDictionary()
	{
		return _info.ToDictionary(a => a.Key.ToString(), b => new MemCount{Count = b.Value.Count, Mem = b.Value.FullSize});
	}

	public List<CountByName> GetCountByName()
	{
		return _info.Select(a => new CountByName(a.Key.ToString(), a.Value.Count, 0)).OrderByDescending(a => a.Count).ToList();
	}

	public float UnityTime { get; set; }
	public DateTime RealTime { get; set; }

	/// <summary>
	/// Returns the counter for that exact type, or null for a null type or a type with no loaded
	/// objects.
	/// </summary>
	public IDifference GetResources(Type type)
	{
		if (type != null) return _info.ContainsKey(type) ? _info[type] : null;
		return null;
	}

    /// <summary>
    /// Per-type deltas of one snapshot against another; the dictionary is cleared and rebuilt on
    /// every FillDifference.
    /// </summary>
    public class FullDifferenceInfo : IDifference
    {
        private readonly Dictionary<Type, SingleTypeDifferneceInfo> _diffByType = new Dictionary<Type, SingleTypeDifferneceInfo>();

        public Dictionary<Type, SingleTypeDifferneceInfo> DiffByType
        {
            get { return _diffByType; }
        }

        /// <summary>
        /// Only Count is filled here, so Mem is zero in every entry.
        /// </summary>
        public Dictionary<string, MemCount> GetCountByNameDictionary()
        {
            return _diffByType.Select(a => new KeyValuePair<string, int>(a.Key.ToString(), a.Value.TotalDifferentObjects))
                .ToDictionary(a => a.Key, b => new MemCount{Count = b.Value});
        }

        public List<CountByName> GetCountByName()
        {
            return _diffByType
                .Select(a => new CountByName(a.Key.ToString(), a.Value.TotalDifferentObjects, a.Value.DiffSize))
                .OrderByDescending(a => a.Count)
                .ToList();
        }

        /// <summary>
        /// Walks every type found in either snapshot. With second null, every type counts as new
        /// and the result equals first's own totals.
        /// </summary>
        public void FillDifference(ResourceSnapshot first, ResourceSnapshot second)
        {
            DiffByType.Clear();
            var allTypes = first._info.Keys.Union(second == null ? Enumerable.Empty<Type>() : second._info.Keys).Distinct();
            // With no second snapshot this is first's MemInfo object itself, not a subtraction.
            DiffMemInfo = second == null ? first.MemInfo : first.MemInfo- second.MemInfo;
            foreach (var type in allTypes)
            {
                if (!_diffByType.ContainsKey(type))
                    _diffByType[type] = new SingleTypeDifferneceInfo(type);
                ICounter firstCounter;
                ICounter secondCounter = null;
                first._info.TryGetValue(type, out firstCounter);
                if (second != null)
                    second._info.TryGetValue(type, out secondCounter);
                // A type missing from one side passes a null counter, and FillDiff treats that
                // side as zero.
                _diffByType[type].FillDiff(firstCounter, secondCounter);
            }
        }

        /// <summary>
        /// CountByName keys come from Type.ToString(), which for ordinary types matches the
        /// FullName searched here. Returns null when no type matches.
        /// </summary>
        public SingleTypeDifferneceInfo GetDiffInfoForType(string typeName)
        {
            var type = _diffByType.Keys.FirstOrDefault(a => a.FullName == typeName);
            return type != null ? _diffByType[type] : null;
        }

        public int AllDifferentObjectsCount { get { return _diffByType.Sum(a => a.Value.TotalDifferentObjects); } }
        public MemInfo DiffMemInfo { get; private set; }
    }

	/// <summary>
	/// Count, byte and per-name deltas for one type, first minus second. FillDifference builds a
	/// new instance per call and fills it once.
	/// </summary>
	public class SingleTypeDifferneceInfo : IDifference
	{
		private Dictionary<string, MemCount> _differentNames = new Dictionary<string, MemCount>();
		public SingleTypeDifferneceInfo(Type objectType)
		{
			ObjectType = objectType;
		}

		public Type ObjectType { get; private set; }
		public int TotalDifferentObjects { get; private set; }

		private Dictionary<string, MemCount> DifferentNames
		{
			get { return _differentNames; }
			set { _differentNames = value; }
		}

        public int DiffSize { get; set; }

		/// <summary>
		/// Example: first has 5 objects of 3000 bytes and second has 3 of 1000, giving
		/// TotalDifferentObjects 2 and DiffSize 2000. Either counter may be null, but not both.
		/// </summary>
		public void FillDiff(ICounter first, ICounter second)
		{
			if (first == null)
			{
				TotalDifferentObjects = -second.Count;
				// Subtracting from a zero MemCount negates each entry, so names of a type that
				// vanished show negative counts and bytes.
				DifferentNames = second.GetCountByNameDictionary().ToDictionary(a => a.Key, b => new MemCount() - b.Value);
                DiffSize = -second.FullSize;
				return;
			}

			if (second == null)
			{
				TotalDifferentObjects = first.Count;
				DifferentNames = first.GetCountByNameDictionary();
                DiffSize = first.FullSize;
                return;
			}

			TotalDifferentObjects = first.Count - second.Count;
            DiffSize = first.FullSize - second.FullSize;

			var f = first.GetCountByNameDictionary();
			var s = second.GetCountByNameDictionary();
			var keys = f.Keys.Union(s.Keys).Distinct();

			foreach (var key in keys)
			{
				MemCount fMemCount;
				MemCount sMemCount;
				// A name missing on one side leaves the zero default MemCount, so it contributes
				// its full count with a plus or minus sign.
				f.TryGetValue(key, out fMemCount);
				s.TryGetValue(key, out sMemCount);
				
				var dif = fMemCount - sMemCount;
				DifferentNames[key] = dif;
			}
			var res = new Dictionary<string, MemCount>();

			// Rebuilds the name map by inserting the entries in ascending count order.
			DifferentNames.Select(a => new CountByName(a.Key, a.Value.Count,  a.Value.Mem)).OrderBy(b => b.Count).ForEach(a => res.Add(a.Key, new MemCount{Count = a.Count, Mem =  a.Size}));
			DifferentNames = res;
		}

		public List<CountByName> GetCountByName()
		{
			return DifferentNames.Select(a => new CountByName(a.Key, a.Value.Count, a.Value.Mem)).OrderByDescending(a => a.Count).ToList();
		}

		public Dictionary<string, MemCount> GetCountByNameDictionary()
		{
			return DifferentNames;
		}
	}

	public FullDifferenceInfo DifferenceWithPrevious
	{
		get { return _differenceWithPrevious; }
	}

	private MemInfo _memInfo = new MemInfo();

	public MemInfo MemInfo
	{
		get { return _memInfo; }
		set { _memInfo = value; }
	}

	/// <summary>
	/// Делается снимок всех ресурсов
	/// </summary>
	/// <returns></returns>
	public static ResourceSnapshot TakeNow()
	{
		// Memory is sampled before the objects are enumerated, so MemInfo reflects the moment the
		// object scan starts.
		var snapshot = new ResourceSnapshot();
		snapshot.MemInfo.FillMem();
		var allObjects = Resources.FindObjectsOfTypeAll<Object>();
		foreach (var obj in allObjects)
		{
			var type = obj.GetType();
			if (!snapshot._info.ContainsKey(type))
				snapshot._info[type] = new ObjectCounter(type);
			snapshot._info[type].AddToStatistic(obj);
		}

		// Fills the diff against nothing, so the snapshot's own totals are readable until
		// SetPrevious replaces them.
		snapshot.DifferenceWithPrevious.FillDifference(snapshot, null);
		return snapshot;
	}
	/// <summary>
	/// Пустой снимок
	/// </summary>
	/// <returns></returns>
	public static ResourceSnapshot Empty()
	{
		// No counters and a zeroed MemInfo. Passed to SetPrevious, it makes the diff list every
		// type with positive counts.
		return new ResourceSnapshot();
	}

	public ResourceSnapshot Clone()
	{
		// Only the two timestamps are carried over; the counters, MemInfo and diff of the copy
		// start empty.
		return new ResourceSnapshot
		{
			UnityTime = UnityTime,
			RealTime = RealTime
		};
	}
	/// <summary>
	/// Установка предыдущего снимка для сравнения
	/// </summary>
	/// <param name="prev"></param>
	public void SetPrevious(ResourceSnapshot prev)
	{
		// Replaces whatever comparison TakeNow or an earlier call left in DifferenceWithPrevious.
		DifferenceWithPrevious.FillDifference(this, prev);
	}

	public override string ToString()
	{
		// Each type line is 'key':'count':megabytes with four decimals, so 2097152 bytes prints as
		// 2.0000.
		var stringBuilder = new StringBuilder("__start_profile\n");
		stringBuilder.Append(DifferenceWithPrevious.DiffMemInfo + "\n");
		foreach (var countByName in DifferenceWithPrevious.GetCountByName())
		{
			stringBuilder.Append(string.Format("'{0}':'{1}':{2:F4}", countByName.Key, countByName.Count, countByName.Size / 1024d / 1024d));
			stringBuilder.Append("\n");
			var names = GetNamesFromType(countByName.Key).Where(a => a.Count != 0);
			// Names are listed only when some changed and there are fewer than 10, except
			// Texture2D and Object, which are always expanded. Expanded names are sorted by size,
			// largest first.
			if (names.Count() != 0 && (names.Count() < 10 || countByName.Key == "UnityEngine.Texture2D" ||  countByName.Key == "UnityEngine.Object"))
				foreach (var name in names.OrderByDescending(a => a.Size))
				{
					stringBuilder.Append(string.Format("          '{0}':'{1}': {2:F4}\n", name.Key,  name.Count, name.Size / 1024d / 1024d));
				}
		}
		stringBuilder.Append("__end_profile");
		return stringBuilder.ToString();
	}

	private IEnumerable<CountByName> GetNamesFromType(string type)
	{
		SingleTypeDifferneceInfo singleTypeDifferneceInfo = DifferenceWithPrevious.GetDiffInfoForType(type);
		return singleTypeDifferneceInfo.GetCountByName();
	}

	/// <summary>
	/// Independent of this snapshot's data: it samples memory afresh, builds a TypeInfo for each
	/// distinct runtime type, and logs them.
	/// </summary>
	public void LogMemoryRes()
	{
		var memInfo = new MemInfo();
		memInfo.FillMem();
		var allTypes = Resources.FindObjectsOfTypeAll<Object>().Select(a => a.GetType()).Distinct().ToList();
		var typeInfos = new TypeInfo[allTypes.Count()];
		var i = 0;
		allTypes.ForEach(a => typeInfos[i++] = new TypeInfo(a));
		// The parameters are swapped in the comparer, so the sort puts the largest FullMemory
		// first.
		Array.Sort(typeInfos, (a2, a1) => a1.FullMemory.CompareTo(a2.FullMemory));
		Debug.LogError(memInfo.ToString());
		typeInfos.ForEach(a => Debug.LogError(a.ToString()));
	}
}

/// <summary>
/// Per-type tally of objects keyed by instance ID. Count is the number of distinct IDs, and
/// FullSize is the running byte total from AddToStatistic.
/// </summary>
public class ObjectCounter : ICounter, IDifference
{
	private readonly Dictionary<int, string> _nameById = new Dictionary<int, string>();
	private readonly Dictionary<int, int> _sizeById = new Dictionary<int, int>();
	private int _totalSize;

	public ObjectCounter(Type objectType)
	{
		ObjectType = objectType;
	}

	public Type ObjectType { get; private set; }

	public int Count { get { return _nameById.Count; } }

	public List<CountByName> GetCountByName()
	{
		return GetCountByNameDictionary().Select(a => new CountByName(a.Key, a.Value.Count, a.Value.Mem)).ToList();
	}

	public int FullSize
	{
		get { return _totalSize; }
	}

	/// <summary>
	/// Groups instances by name; two objects named "Icon" of 100 and 300 bytes yield Icon with
	/// Count 2 and Mem 400.
	/// </summary>
	public Dictionary<string, MemCount> GetCountByNameDictionary()
	{
		var res = new Dictionary<string, MemCount>();
		foreach (var name in _nameById)
		{
			if (!res.ContainsKey(name.Value))
				res[name.Value] = new MemCount();
			res[name.Value] += new MemCount{Count = 1, Mem = _sizeById[name.Key]};
		}
		return res;
	}

	public void AddToStatistic(Object obj)
	{
		var type = obj.GetType();
		// A mismatched type is logged but still counted here.
		if (ObjectType != type)
			Debug.LogError(string.Format("Object of wrong type:expected {0}, received {1}", ObjectType, type));

		var id = obj.GetInstanceID();
		var name = obj.name;
		// A repeated ID is logged, and its name and size entries are then overwritten.
		if (_nameById.ContainsKey(id))
		{
			Debug.LogError(string.Format("Object with ID: {0} was already counted", id));
		}
		
		_nameById[id] = name;
		_sizeById[id] = Profiler.GetRuntimeMemorySize(obj);
		_totalSize += _sizeById[id];
		// Objects above 1 MB (1048576 bytes) are logged with their UI path when they are
		// GameObjects. Large Texture2D objects are also saved to disk, and any exception is logged
		// so the scan continues.
		if (_sizeById[id] > 1024*1024)
		{
			Debug.LogError(string.Format("Type: {0}\nSize:{1}\nPath:{2}\n", type, _sizeById[id] / 1024d / 1024d, obj is GameObject? (obj as GameObject).gameObject.GetUiPath() : "not go"));
			if (obj is Texture2D)
				try
				{
                    SaveTexture(obj as Texture2D);
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
		}
	}
    /// <summary>
    /// Shared by every counter, so saved files are numbered in one sequence across all snapshots.
    /// </summary>
    static int i = 0;
	public void SaveTexture(Texture2D texture)
	{
		int width = texture.width;
		int height = texture.height;
		// Copies the texture through a temporary render target into a separate texture, leaving
		// the original pixels untouched, before encoding.
		var rt = RenderTexture.GetTemporary(width, height);
		Graphics.Blit(texture, rt);
		// The previous active target is restored afterwards so later rendering is unaffected, and
		// the temporary target and the copy are released.
		var prevActive = RenderTexture.active;
		RenderTexture.active = rt;
		var copy = new Texture2D(width, height, TextureFormat.RGBA32, false);
		copy.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		copy.Apply();
		RenderTexture.active = prevActive;
		RenderTexture.ReleaseTemporary(rt);
		var bytes = copy.EncodeToPNG();
		Object.DestroyImmediate(copy);
	    // Pre-increment numbers the first file 1, written one folder above Application.dataPath;
	    // the log line reuses the same number.
	    File.WriteAllBytes(Application.dataPath + string.Format("/../SavedScreen{0}.png",++i), bytes);
        Debug.Log(Application.dataPath + string.Format("/../SavedScreen{0}.png", i));
	}

	public override string ToString()
	{
		return string.Format("{0}:{1}:{2:F} Mb", ObjectType, Count, _totalSize / 1024d / 1024d);
	}
}
/// <summary>
/// Key is a type or object name, Count an object count or delta, and Size a byte count or delta.
/// </summary>
public class CountByName
{
	public CountByName(string key, int count, int size)
	{
		Key = key;
		Count = count;
		Size = size;
	}

	public string Key { get; set; }

	public int Count { get; set; }
	public int Size { get; set; }
}
/// <summary>
/// Информация о памяти
/// </summary>
public class MemInfo
{
	public float MonoHeapSize{ get; set; }
	public float MonoUsedSize { get; set; }
	public float TotalAllocatedMemory { get; set; }
	public float TotalReservedMemory { get; set; }
	public float TotalUnusedReservedMemory { get; set; }
	public float ToolUsedMemory { get; set; }
	public float UnityUsedMemory2 { get; set; }
	
	public override string ToString()
	{
		return string.Format(@"MemInfo: 
MonoHeapSizeDiff           = {0:F3}
MonoUsedSizeDiff           = {1:F3}
TotalAllocatedMemory       = {2:F3}
TotalReservedMemory        = {3:F3}
TotalUnusedReservedMemory  = {4:F3}
Tool.GetUsedMemory         = {5:F3}
Profiler.usedHeapSize      = {6:F3}
",
			MonoHeapSize,
			MonoUsedSize,
			TotalAllocatedMemory,
			TotalReservedMemory,
			TotalUnusedReservedMemory,
			ToolUsedMemory,
            UnityUsedMemory2);
	}

	/// <summary>
	/// Profiler byte counts are divided by 1048576 to give megabytes; ToolUsedMemory is left as it
	/// was.
	/// </summary>
	public void FillMem()
	{
		const int _1mb = 1024*1024;
		MonoHeapSize = (float)Profiler.GetMonoHeapSize() / _1mb;
		MonoUsedSize = (float)Profiler.GetMonoUsedSize() / _1mb;
		TotalAllocatedMemory = (float)Profiler.GetTotalAllocatedMemory() / _1mb;
		TotalReservedMemory = (float)Profiler.GetTotalReservedMemory() / _1mb;
		TotalUnusedReservedMemory = (float)Profiler.GetTotalUnusedReservedMemory() / _1mb;
		UnityUsedMemory2 = (float)Profiler.usedHeapSize / _1mb;

	}

    /// <summary>
    /// ToolUsedMemory and UnityUsedMemory2 are not filled by FillMem, so both come out zero when
    /// two filled MemInfo values are subtracted.
    /// </summary>
    public static MemInfo operator -(MemInfo a1, MemInfo a2)
    {
        return new MemInfo
        {
            MonoHeapSize = a1.MonoHeapSize - a2.MonoHeapSize,
            MonoUsedSize = a1.MonoUsedSize - a2.MonoUsedSize,
            TotalAllocatedMemory = a1.TotalAllocatedMemory - a2.TotalAllocatedMemory,
            TotalReservedMemory = a1.TotalReservedMemory - a2.TotalReservedMemory,
            TotalUnusedReservedMemory = a1.TotalUnusedReservedMemory - a2.TotalUnusedReservedMemory,
            ToolUsedMemory = a1.ToolUsedMemory - a2.ToolUsedMemory,
        };
    }
}

/// <summary>
/// Totals for one type taken directly from the live objects at construction, with per-name count
/// and byte sums.
/// </summary>
public class TypeInfo
{
	private readonly Dictionary<string, int> MemoryByName = new Dictionary<string, int>();
	private readonly Dictionary<string, int> CountByName = new Dictionary<string, int>();

	public TypeInfo(Type type)
	{
		Type = type;
		FillTypeInfo();
	}

	private Type Type { get; set; }
	public int ObjectsCount { get; private set; }
	public int FullMemory { get; private set; }

	/// <summary>
	/// Objects that share a name are merged into one entry, while FullMemory and ObjectsCount cover
	/// every object.
	/// </summary>
	private void FillTypeInfo()
	{
		var allObjects = Resources.FindObjectsOfTypeAll(Type);
		foreach (var obj in allObjects)
		{
			var name = obj.name;
			var memory = Profiler.GetRuntimeMemorySize(obj);
			if (!MemoryByName.ContainsKey(name))
			{
				MemoryByName[name] = 0;
				CountByName[name] = 0;
			}
			CountByName[name]++;
			MemoryByName[name] += memory;
			FullMemory += memory;
			ObjectsCount++;
		}
	}

	public override string ToString()
	{
		var stringBuilder = new StringBuilder();
		stringBuilder.Append(string.Format("TypeInfo: \nType = {0} Count = {1} Mem = {2:N0}\n", Type.FullName, ObjectsCount, FullMemory));
		foreach (var countByName in CountByName)
		{
			stringBuilder.Append(string.Format("   {0}:Count {1}: Mem {2:N0} \r\n", countByName.Key, countByName.Value, MemoryByName[countByName.Key]));
		}
		return stringBuilder.ToString();
	}
}
/// <summary>
/// A value type, so a failed TryGetValue yields Count 0 and Mem 0. The diff code relies on that
/// zero value as the missing side.
/// </summary>
public struct MemCount
{
	public int Count;
	public int Mem;

	public override string ToString()
	{
		return string.Format("C:{0}\rM:{1:F4}", Count, Mem / 1024d / 1024d);
	}

	/// <summary>
	/// Used both for deltas and, with a zero left side, for negation.
	/// </summary>
	public static MemCount operator -(MemCount a, MemCount b)
	{
		return new MemCount
		{
			Count = a.Count - b.Count,
			Mem =  a.Mem - b.Mem
		};
	}
    public static MemCount operator +(MemCount a, MemCount b)
    {
        return new MemCount
        {
            Count = a.Count + b.Count,
            Mem = a.Mem + b.Mem
        };
    }
}
