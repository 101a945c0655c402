/// <summary>
/// Main interface for working with our glorious SeenItems class
/// </summary>
public interface ISeenItems : IServiceBase
{
	/// <summary>
	/// Returns if packaged element has been shown or not
	/// </summary>
	/// <param name="category">Category name for element</param>
	/// <param name="element">Packaged element</param>
	/// <returns>true if element was shown to player before</returns>
	bool IsSeen( string category, string element );

	/// <summary>
	/// Sets packaged element as seen
	/// </summary>
	/// <param name="category">Category name for element</param>
	/// <param name="element">Packaged element</param>
	void SetSeenElement( string category, string element );

	/// <summary>
	/// Overwrites changes within category for seen list
	/// </summary>
	/// <param name="category">Category name for element</param>
	void OverwriteSeen( string category, System.Collections.Generic.List<string> elements);

    /// <summary>
    /// Return seen items, specified by <paramref name="category"/>
    /// </summary>
    /// <param name="category"></param>
	/// <returns></returns>
	System.Collections.Generic.List< string > GetSeenForCategory(string category );
}
