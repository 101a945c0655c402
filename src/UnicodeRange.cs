/// <summary>
/// Inclusive range of UTF-16 code units: a char matches when Start ≤ c ≤ End.
/// </summary>
public struct UnicodeRange
{
    private readonly int End;
    private readonly int Start;

    public UnicodeRange(int start, int end)
    {
        Start = start;
        End = end;
    }

    public bool IsCharInRange(char c)
    {
        return c >= Start && c <= End;
    }
}
