/*
 * Tests whether every bit of one enum value is also set in another.
 */
using System;

public static class EnumExtensions
{
  public static bool HasFlag(this Enum flags, Enum flag)
  {
    int flagsValue = Convert.ToInt32(flags);
    int flagValue = Convert.ToInt32(flag);
    return (flagsValue | flagValue) == flagsValue;
  }
}
