/*
 * Builds a signed game-server request: it adds identity fields to the caller's list, then the base
 * class's fields, then a JSON format flag, and finally an MD5 signature.
 */
using System.Collections.Generic;

public class JsonGameRequest : ASignedRequest
{
    public JsonGameRequest(string url, Dictionary<string, string> args, IServiceContainer container) : base(url, args, container)
    {
    }

    protected override List<IHTTPField> SingParams(List<IHTTPField> args)
    {
        var config = _container.Use<IConfig>();

        var networkId = config.UserHybridId;
        var appId = "YOUR_APP_ID";
        args.Add(new HTTPVariable("social_network", "5"));
        args.Add(new HTTPVariable("social_id", networkId));
        args.Add(new HTTPVariable("auth_key", config.AuthKey));
        args.Add(new HTTPVariable("is_app_user", "5"));
        args.Add(new HTTPVariable("app_id", appId));
        base.SingParams(args);
        args.Add(new HTTPVariable("format", "json"));
        // The signature is computed after every other field has been added, so any field appended
        // later would not be covered by internal_sig.
        var hashForSing = FormSignatureBase(args) + "YOUR_SIGNATURE_SALT";
        args.Add(new HTTPVariable("internal_sig", ToolHelper.Md5Hash(hashForSing)));
        return args;
    }
}
