/// <summary>
/// Run platforms, with Editor as zero and the default value.
/// </summary>
public enum DevicePlatform
{
    Editor = 0,
    Android = 1,
    Ios = 2,
    Web = 3
}
