/*
 * A signed request with no fields of its own; only the base class's fields are added.
 */
using System.Collections.Generic;

public class ServerPokeRequest : ASignedRequest
{
    public ServerPokeRequest(string url, IServiceContainer container) : base(url, new Dictionary<string, string>(), container)
    {
    }

    protected override List<IHTTPField> SingParams(List<IHTTPField> args)
    {
        base.SingParams(args);
        return args;
    }
}
