/// <summary>
/// Plain data holder for one price point: country, currency, two amounts and its id.
/// </summary>
public class PricepointVO
{
  public string Country;
  public string Currency;
  public float PayerAmount;
  public float PayotBaseAmount;
  public string PricepointId;
}
