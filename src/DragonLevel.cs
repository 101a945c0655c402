/// <summary>
/// Dragon levels that the battle screens single out: at Mortal5 a dragon learns its first
/// battle skills.
/// </summary>
public enum DragonLevel
{
    Mortal5 = 5
}
