/*
 * Declares a single read-only property that exposes the implementer's Rarity value.
 */
namespace Assets.Scripts.GameData.Definitions {
    public interface IRarity {
        Rarity Rarity { get; }
    }
}
