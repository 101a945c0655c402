// Stand-in for UniWeb's HTTP.URL (the vendored HTTP.cs fragment lacks it): only KeyValue, which
// the ad reward code uses to read "key=value&key=value" files.
using System;
using System.Collections.Generic;

namespace HTTP {
	public static class URL {

		/// <summary>
		/// Splits a query string into its URL-decoded pairs; a leading '?' is skipped, a key without
		/// '=' gets an empty value and a repeated key keeps its last value.
		/// </summary>
		public static Dictionary<string, string> KeyValue( string query ) {

			var result = new Dictionary<string, string>();
			foreach ( string pair in query.Trim().TrimStart( '?' ).Split( '&' ) ) {
				if ( pair.Length == 0 ) continue;
				int eq = pair.IndexOf( '=' );
				string key = eq < 0 ? pair : pair.Substring( 0, eq );
				string value = eq < 0 ? string.Empty : pair.Substring( eq + 1 );
				result[ Uri.UnescapeDataString( key.Replace( '+', ' ' ) ) ] = Uri.UnescapeDataString( value.Replace( '+', ' ' ) );
			}
			return result;
		}
	}
}
