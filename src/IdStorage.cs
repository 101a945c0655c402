using UnityEngine;

/// <summary>
/// The world sessions per id type and the id of the one used last, kept in PlayerPrefs.
/// </summary>
public class IdStorage
{
	private const string Prefix = "IdStorage.";
	private const string LastIdKey = Prefix + "LastId";
	private static readonly IdType[] StoredTypes = { IdType.GAME_CENTER, IdType.DEVICE_ID, IdType.FACEBOOK, IdType.DRAGONS_WORLD };

	/// <summary>
	/// An empty slot reads as an empty session of the asked type.
	/// </summary>
	public DLSession this[IdType type]
	{
		get
		{
			return new DLSession(Read(type, "id"), Read(type, "key"), Read(type, "uid"), type);
		}
		set
		{
			Write(type, "id", value.Id);
			Write(type, "key", value.AuthKey);
			Write(type, "uid", value.SessionId);
		}
	}

	public string LastId
	{
		get { return PlayerPrefs.HasKey(LastIdKey) ? PlayerPrefs.GetString(LastIdKey) : null; }
		set
		{
			if (value == null)
			{
				PlayerPrefs.DeleteKey(LastIdKey);
			}
			else
			{
				PlayerPrefs.SetString(LastIdKey, value);
			}
		}
	}

	public void Clear()
	{
		foreach (var type in StoredTypes)
		{
			this[type] = new DLSession();
		}
		LastId = null;
		Save();
	}

	public void Save()
	{
		PlayerPrefs.Save();
	}

	private static string Key(IdType type, string field)
	{
		return Prefix + type + "." + field;
	}

	private static string Read(IdType type, string field)
	{
		var key = Key(type, field);
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
	}

	private static void Write(IdType type, string field, string value)
	{
		var key = Key(type, field);
		if (value == null)
		{
			PlayerPrefs.DeleteKey(key);
		}
		else
		{
			PlayerPrefs.SetString(key, value);
		}
	}
}
