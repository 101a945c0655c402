/*
 * Holds the creation time, expiry flag and duration that `Message` and `Request` each create in
 * their constructors.
 */
namespace Guilds.Models
{
    public class Lifetime
    {
        public double CreationTime { get; set; }
        public bool CanExpire { get; set; }
        public double Duration { get; set; }
    }
}
