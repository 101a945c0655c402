using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Request whose fields are completed by SingParams when the web request is built. The base adds
/// the client's type and version, which the server checks (invalid_client_version).
/// </summary>
public abstract class ASignedRequest : HTTPRequest
{
	protected ASignedRequest(string url, Dictionary<string, string> args, IServiceContainer container) : base(url, args, container)
	{
	}

	protected override List<IHTTPField> FormParamsArray()
	{
		return SingParams(base.FormParamsArray());
	}

	protected virtual List<IHTTPField> SingParams(List<IHTTPField> args)
	{
		var config = _container.Use<IConfig>();
		args.Add(new HTTPVariable("client_type", config.ClientType));
		args.Add(new HTTPVariable("client_version", config.BuildNumber));
		return args;
	}

	/// <summary>
	/// "name=value" of every field, ordered by name, joined with no separator.
	/// </summary>
	protected string FormSignatureBase(List<IHTTPField> args)
	{
		var sorted = new List<IHTTPField>(args);
		sorted.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
		var builder = new StringBuilder();
		foreach (var field in sorted)
		{
			builder.Append(field.Name).Append('=').Append(field.ContentToString());
		}
		return builder.ToString();
	}
}
