/*
 * Result of a can-request-help query, holding an `Error` plus the `Count` and `Real` values.
 */
namespace Guilds.Models
{
    public class CanRequestHelpQueryData
    {
        public Core.Shared.Error Error { get; set; }
        public int Count { get; set; }
        public int Real { get; set; }
    }
}
