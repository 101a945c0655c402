/*
 * Plain record of one scheduled reminder, with string keys derived from its fields. Id joins
 * AlterName, Type and ObjectId; for example, EGG_COMPLETE with object 7 gives
 * "<AlterName>@EGG_COMPLETE_7". Group drops AlterName. The Short forms are the decimal text of
 * those strings' hash codes, which can be negative.
 */
using System;
using UnityEngine;

public class NotificationData
{
    public NotificationType Type;
    public string AlterName;
    public int ObjectId;
    public string Message;
    public DateTime Time;

    public override string ToString()
    {
        return Time + " " + Type + " " + Message;
    }

    public string Id
    {
        get
        {
            return AlterName + "@" + Type + "_" + ObjectId;
        }
    }

    public string Group
    {
        get
        {
            return Type + "_" + ObjectId;
        }
    }

    public string ShortId
    {
        get
        {
            return Id.GetHashCode().ToString();
        }
    }

    public string ShortGroup
    {
        get
        {
            return Group.GetHashCode().ToString();
        }
    }
}
