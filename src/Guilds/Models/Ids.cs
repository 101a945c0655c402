/*
 * Typed value wrappers for identifiers. `UserId` and `SocialLinkId` wrap strings, `Id<T>` wraps an
 * int, and `SId<T>` wraps a string. The type parameter makes ids of different entities distinct
 * types, so the compiler rejects mixing them. Each wrapper implements equality, ordinal or numeric
 * ordering, and hashing over its single key value. `UserId` converts implicitly in both directions
 * with `SId<UserInfo>`.
 */
using System;

namespace Guilds.Models 
{

    /// <summary>
    /// Equality uses string `==`, so a null id and an "" id are unequal even though both are
    /// `IsEmpty`. Both hash to 0.
    /// </summary>
    public struct UserId: SId, IEquatable<UserId>, IComparable<UserId> 
    {
        public readonly string HybridId;

        public UserId(string hybridId)
        {
            HybridId = hybridId;
        }

        string SId.GetValue()
        {
            return HybridId;
        }

        public static UserId Empty
        {
            // `Empty` holds a null string; `IsEmpty` is also true for "".
            get { return new UserId(null); }
        }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(HybridId); }
        }

        public override string ToString()
        {
            // Both null and "" print as "Empty" rather than as the raw value.
            return IsEmpty ? "Empty" : HybridId;
        }

        public bool Equals(UserId other)
        {
            return other.HybridId == HybridId;
        }

        public int CompareTo(UserId other)
        {
            // Compares strings ordinally; `String.Compare` orders null before any string.
            return String.Compare(HybridId, other.HybridId, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            // Returns 0 for null or "", which avoids calling `GetHashCode` on a null string.
            return IsEmpty ? 0 : HybridId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Only a boxed `UserId` can be equal; null or any other type gives false.
            if (!(obj is UserId))
            {
                return false;
            }
            return Equals((UserId)obj);
        }

        /// <summary>
        /// Both conversions copy the string reference into the other wrapper without changing it.
        /// </summary>
        public static implicit operator UserId(SId<UserInfo> info)
        {
            return new UserId(info.Value);
        }

        public static implicit operator SId<UserInfo>(UserId id)
        {
            return new SId<UserInfo>(id.HybridId);
        }

        public static bool operator ==(UserId a, UserId b)
        {
            return a.HybridId == b.HybridId;
        }

        public static bool operator !=(UserId a, UserId b)
        {
            return !(a == b);
        }
    }

    public struct SocialLinkId : SId, IEquatable<SocialLinkId>, IComparable<SocialLinkId>
    {
        public readonly string Id;
        /// <summary>
        /// The network is stored, but equality, ordering and hashing use only `Id`. Two links with
        /// the same `Id` on different networks therefore compare equal.
        /// </summary>
        public readonly SocialNetwork SocialNetwork;

        public SocialLinkId(string id, SocialNetwork socialNetwork)
        {
            Id = id;
            SocialNetwork = socialNetwork;
        }

        string SId.GetValue()
        {
            return Id;
        }

        public static SocialLinkId Empty
        {
            // Passing null for the network requires `SocialNetwork` to be a reference type.
            get { return new SocialLinkId(null, null); }
        }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Id); }
        }

        public override string ToString()
        {
            return IsEmpty ? "Empty" : Id;
        }

        public bool Equals(SocialLinkId other)
        {
            return other.Id == Id;
        }

        public int CompareTo(SocialLinkId other)
        {
            return String.Compare(Id, other.Id, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return IsEmpty ? 0 : Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SocialLinkId))
            {
                return false;
            }
            return Equals((SocialLinkId) obj);
        }

        public static bool operator ==(SocialLinkId a, SocialLinkId b)
        {
            return a.Id == b.Id;
        }

        public static bool operator !=(SocialLinkId a, SocialLinkId b)
        {
            return !(a == b);
        }
    }

	/// <summary>
	/// Int-backed id. Its default value is 0, and `T` appears in no member, serving only to make
	/// `Id&lt;A&gt;` and `Id&lt;B&gt;` different types.
	/// </summary>
	public struct Id<T>: Id, IEquatable<Id<T>>, IComparable<Id<T>> 
	{
		public readonly int Value;

		public Id(int value)
		{
			Value = value;
		}

		int Id.GetValue()
		{
            return Value;
		}

		public override string ToString()
		{
			return Value.ToString();
		}

		public bool Equals(Id<T> other)
		{
			return other.Value == Value;
		}

		public int CompareTo(Id<T> other)
		{
			// Orders numerically. For example, `Id(3)` sorts before `Id(10)`, whereas an ordinal
			// string order would put "10" first.
			return Value.CompareTo(other.Value);
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is Id<T>)) return false;
			return Equals((Id<T>) obj);
		}

		public static bool operator ==(Id<T> a, Id<T> b)
		{
			return a.Value == b.Value;
		}

		public static bool operator !=(Id<T> a, Id<T> b)
		{
			return !(a == b);
		}
	}

    /// <summary>
    /// Unlike `UserId`, `ToString` returns the raw value, which may be null. `GetHashCode` requires
    /// a non-null `Value`: a default `SId&lt;T&gt;` throws `NullReferenceException` when hashed.
    /// </summary>
    public struct SId<T> : SId, IEquatable<SId<T>>, IComparable<SId<T>>
    {
        public readonly string Value;

        public SId(string value)
        {
            Value = value;
        }

        string SId.GetValue()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value;
        }

        public bool Equals(SId<T> other)
        {
            return other.Value == Value;
        }

        public int CompareTo(SId<T> other)
        {
            // Ordinal comparison, the same as `UserId`, with null ordered first.
            return String.Compare(Value, other.Value, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SId<T>))
            {
                return false;
            }
            return Equals((SId<T>) obj);
        }

        public static bool operator ==(SId<T> a, SId<T> b)
        {
            return a.Value == b.Value;
        }

        public static bool operator !=(SId<T> a, SId<T> b)
        {
            return !(a == b);
        }
    }
}
