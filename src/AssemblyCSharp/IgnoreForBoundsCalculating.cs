/*
 * Declares an empty class that has only a default constructor.
 */
namespace AssemblyCSharp
{
    public class IgnoreForBoundsCalculating
    {
        public IgnoreForBoundsCalculating()
        {
        }
    }
}
