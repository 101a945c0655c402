/// <summary>
/// Pairs an expiry time with a current time, both doubles.
/// </summary>
public struct SpeedupTime
{
    public double Expire;
    public double Current;
}
