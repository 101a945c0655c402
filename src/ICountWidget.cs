/// <summary>
/// Widget with a readable and writable visibility flag and a write-only integer value.
/// </summary>
public interface ICountWidget
{
    bool Visible { get; set; }

    int Value { set; }
}
