/*
 * Base for all service command arguments. It holds a `Time` value and overrides `ToString` to
 * serialize the instance through `JsonUtils` with Json.NET `Formatting.None`, which gives
 * single-line output.
 */
using Newtonsoft.Json;
using Utils;

namespace Guilds.Models.Services
{
    public abstract class ServiceArguments
    {
        protected ServiceArguments()
        {
        }

        public double Time { get; set; }

        public override string ToString()
        {
            return JsonUtils.Serialize(this, Formatting.None);
        }
    }
}
