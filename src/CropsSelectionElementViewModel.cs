/// <summary>
/// What one crop of the crop selection shows: icon, name, growing time, food it gives and its
/// price.
/// </summary>
public class CropsSelectionElementViewModel : ViewModelBase
{
	public CropsSelectionElementViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{
	}

	public ICropElementData ValueObject { get; private set; }

	public void Init(ICropElementData crop)
	{
		ValueObject = crop;
		PropertyChanged(() => CropIcon);
		PropertyChanged(() => CropName);
		PropertyChanged(() => CropTime);
		PropertyChanged(() => FoodAmountStr);
		PropertyChanged(() => Price);
	}

	public string CropIcon
	{
		get { return ValueObject == null ? null : ValueObject.Icon; }
	}

	public string CropName
	{
		get { return ValueObject == null ? string.Empty : ValueObject.Name; }
	}

	/// <summary>Growing time in milliseconds.</summary>
	public long CropTime
	{
		get { return ValueObject == null ? 0 : ValueObject.GrowTime; }
	}

	public string FoodAmountStr
	{
		get { return ValueObject == null ? string.Empty : ToolHelper.StringifyValue(ValueObject.FoodAmount); }
	}

	/// <summary>Paid in gold unless the crop costs real money.</summary>
	public RewardData Price
	{
		get
		{
			if (ValueObject == null || ValueObject.Price == null)
			{
				return null;
			}
			long real = ValueObject.Price.Get("real_balance");
			if (real > 0)
			{
				return RewardData.Create((int)real, CostWidget.REAL_BALANCE_ICON, Locale.Instance.GetString("real_balance"), true);
			}
			return RewardData.Create((int)ValueObject.Price.Get("game_balance"), CostWidget.GAME_BALANCE_ICON, Locale.Instance.GetString("game_balance"), true);
		}
	}
}
