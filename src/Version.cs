/*
 * Dotted numeric version, such as 1.2.3, stored as an int array and compared component by
 * component. Parse turns non-numeric parts into 0, and the indexer reads missing components as 0.
 * Equality and hashing depend on both the count and the values, so 1.2 and 1.2.0 are not equal.
 * ToString builds its text once and caches it.
 */
using System;

public class Version :
    IEquatable<Version>
{
    private const char VERSION_VALUE_SEPORATOR = '.';

    private int[] mVersion;
    private string mString;

    public static Version ZERO = new Version(new int[0]);

    public int Count { get { return mVersion.Length; } }
    /// <summary>
    /// Reading past the end returns 0, so index 5 of 1.2 gives 0.
    /// </summary>
    public int this[int _index] { get { return _index < mVersion.Length ? mVersion[_index] : 0; } }


    private Version(int[] _version)
    {
        mVersion = _version;
    }

    public static Version Parse(string _version)
    {
        // A part that fails int.TryParse stays 0, so "1.x.3" becomes [1,0,3].
        string[] values = _version.Split(VERSION_VALUE_SEPORATOR);
        int[] version = new int[values.Length];

        for (int i = 0; i < values.Length; i++)
        {
            int.TryParse(values[i], out version[i]);
        }

        return new Version(version);
    }

    /// <summary>
    /// Compares over the shorter length and decides at the first differing component. If every
    /// shared component matches, the result is false, so 1.2.1 against 1.2 gives false. The longer
    /// count wins only when one side has no components, so 1 against ZERO gives true.
    /// </summary>
    public bool IsVerionHigher(Version _version)
    {
        int length = _version.Count < Count ? _version.Count : Count;

        for (int i = 0; i < length; i++)
        {
            if (mVersion[i] == _version.mVersion[i])
            {
                continue;
            }
            else if (mVersion[i] < _version.mVersion[i])
            {
                return false;
            }
            else if (mVersion[i] > _version.mVersion[i])
            {
                return true;
            }
        }

        if (length == 0)
        {
            return Count > _version.Count;
        }

        return false;
    }

    public override string ToString()
    {
        if (mString == null)
        {
            string version = string.Empty;
            for (int i = 0; i < mVersion.Length; i++)
            {
                // Puts a dot between values but not after the last one. [1,2,3] gives
                // Version(1.2.3) and ZERO gives Version().
                version += string.Concat(mVersion[i], (i == mVersion.Length - 1 ? string.Empty : "."));
            }
            mString = string.Format("Version({0})", version);
        }
        return mString;
    }

    /// <summary>
    /// Hashes the count and values, so versions equal by value hash alike in dictionaries.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = mVersion.Length;
            for (int i = 0; i < mVersion.Length; i++)
            {
                // For [1,2] the hash starts at 2, then becomes 2*31+1=63, then 63*31+2=1955.
                // Larger values wrap around under unchecked.
                hash = hash * 31 + mVersion[i];
            }
            return hash;
        }
    }

    #region IEquatable
    /// <summary>
    /// Equal only when the counts are the same and every value matches.
    /// </summary>
    public bool Equals(Version obj)
    {
        if (obj.Count != Count)
        {
            return false;
        }
        for (int i = 0; i < Count; i++)
        {
            if (obj.mVersion[i] != mVersion[i]) return false;
        }
        return true;
    }
    #endregion

    public override bool Equals(object obj)
    {
        // An argument that is not a Version falls back to object reference equality.
        return obj is Version ? Equals((Version) obj) : base.Equals(obj);
    }
}
