/*
 * Attaches a message string to enum members and maps between the two in both directions.
 * GetMessageByEnum reads a member's attribute by reflection and caches the text per enum type and
 * value. GetEnumByMessage runs every value through that lookup and returns the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UWP;

[AttributeUsage(AttributeTargets.Field)]
internal sealed class MessageAttribute : Attribute
{
    private readonly string Message;
    private static Dictionary<Type, Dictionary<Object, string>> _messageMap =
        new Dictionary<Type, Dictionary<Object, string>>();
    public string PositionalString { get; private set; }

    public MessageAttribute(string message)
    {
        Message = message;
    }

    public static string GetMessageByEnum<T>(T member) where T : struct
    {
        if (!_messageMap.ContainsKey(typeof (T)))
        {
            _messageMap[typeof(T)] = new Dictionary<object, string>();
        }
        if (_messageMap[typeof(T)].ContainsKey(member))
        {
            return _messageMap[typeof(T)][member];
        }

        if (!typeof (T).IsEnum)
        {
            throw new ArgumentException("T must be an enumerated type");
        }

	    var type = typeof (T);
        // Picks the public static member whose parsed value equals member. First throws if none
        // matches, and Single below throws unless exactly one MessageAttribute is present.
        var memInfo = type.GetMembers(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).First(
            a => ((T) Enum.Parse(type, a.Name)).Equals(member));
        _messageMap[typeof(T)][member] = ((MessageAttribute) memInfo.GetCustomAttributes(typeof(MessageAttribute), true).Single()).Message;        
        return _messageMap[typeof (T)][member];
    }

	public static T GetEnumByMessage<T>(string serviceId) where T : struct
	{
		// ToList evaluates every enum value, so any value lacking the attribute throws from
		// GetMessageByEnum even when another value matches.
		var ret = Enum.GetValues(typeof(T)).Cast<T>().Where(a => GetMessageByEnum(a) == serviceId).ToList();
		if (ret.Count > 0)
			return ret[0];
		throw new Exception("Enum value of type:" + typeof (T).Name + " for service_id:" + serviceId + " not found!");
	}
}
