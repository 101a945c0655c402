/// <summary>
/// Crop data: name, price, grow time, food amount, icon and type id.
/// </summary>
public interface ICropElementData
{
    string Name { get; }

    GameCurrency Price { get; }

    int GrowTime { get; }

    int FoodAmount { get; }

    string Icon { get; }

    string TypeId { get; }
}
