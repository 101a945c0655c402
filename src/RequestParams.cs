/*
 * Holds a Unity form and a URL in public fields.
 */
using UnityEngine;

public class RequestParams
{

	public RequestParams()
	{

	}
	public WWWForm mForm;
	public string mURL;
}
