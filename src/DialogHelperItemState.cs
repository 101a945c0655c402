/// <summary>
/// Whether a helper entry shows text alone or text with items; TextOnly is the default.
/// </summary>
public enum DialogHelperItemState
{
    TextOnly = 0,
    TextWithItems = 1
}
