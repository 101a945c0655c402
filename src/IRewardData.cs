using UnityEngine;

/// <summary>
/// Интерфейс с данными о ревард ресурсах.
/// </summary>
public interface IRewardData 
{
    int Amount { get; }
    /// <summary>
    /// Tells whether IconID refers to a sprite.
    /// </summary>
    bool IsSpriteView { get; }
    string IconID { get; }
    string Name { get; }
}
