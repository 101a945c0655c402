/// <summary>
/// Holds a settable image id string for an image reference.
/// </summary>
public interface IImageProxy
{
	string ImageId { get; set; }
}
