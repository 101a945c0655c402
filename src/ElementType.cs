/// <summary>
/// Each element is a distinct power of two from Fire 1 to Space 512, so values can be OR-combined,
/// e.g. Fire|Water is 9; no member is zero.
/// </summary>
public enum ElementType
{
    Fire = 1,
    Nature = 2,
    Earth = 4,
    Water = 8,
    Air = 16,
    Magic = 32,
    Light = 64,
    Dark = 128,
    Time = 256,
    Space = 512
}
