/*
 * Abstract base for guild requests. It holds the requesting user and a `Lifetime` that is created
 * fresh for each instance.
 */
namespace Guilds.Models.Requests
{
    public abstract class Request
    {
        public Request()
        {
            Lifetime = new Lifetime();
        }

        public UserId RequesterId { get; set; }

        public Lifetime Lifetime { get; set; }
    }
}
