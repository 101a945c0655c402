/// <summary>
/// Kinds of line in the help dialog: plain text, or an "icon#value-description" frame.
/// </summary>
public static class HelperInfoItemState
{
	public const int Simple = 0;

	public const int SubFrame = 1;
}
