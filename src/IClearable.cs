/// <summary>
/// Single Clear method, also inherited by IAdsModel and ICraftableArmors.
/// </summary>
public interface IClearable
{
    void Clear();
}
