/// <summary>
/// Two quest hint cases, with case1 as the zero value.
/// </summary>
public enum QuestHintCases
{
    case1,
    case2
}
