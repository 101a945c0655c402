/// <summary>
/// Carousel alignment; CENTER is two, after END, rather than between the other two.
/// </summary>
public enum CarouselAlign
{
    START = 0,
    END = 1,
    CENTER = 2
}
