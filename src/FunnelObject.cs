/// <summary>
/// Funnel subjects of training, evolution or shop, numbered zero to two.
/// </summary>
public enum FunnelObject
{
    Training = 0,
    Evolution = 1,
    Shop = 2
}
