/// <summary>
/// ToolHelper's value and time formatting called on the value itself, e.g. rank.StringifyValue().
/// </summary>
public static class ToolHelperExtensions
{
    public static string StringifyValue(this int _value, string _additionStyleName = null)
    {
        return ToolHelper.StringifyValue(_value, _additionStyleName);
    }

    public static string StringifyValue(this long _value, string _additionStyleName = null)
    {
        return ToolHelper.StringifyValue(_value, _additionStyleName);
    }

    public static string StringifyTime(this double _ms, ToolHelper.TimeSchema _timeSchema, int _maxBlocksCount = int.MaxValue)
    {
        return ToolHelper.StringifyTime(_ms, _timeSchema, _maxBlocksCount);
    }
}
