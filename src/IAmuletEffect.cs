/// <summary>
/// Amulet effect whose only member returns a description string.
/// </summary>
public interface IAmuletEffect
{
    string Description();
}
