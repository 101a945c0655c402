/*
 * Minimal HTTP helpers. Headers stores several values per name with case-insensitive lookup and
 * writes them as ASCII "Name: value" lines ending in CR LF. HttpConnection holds the TCP client
 * and stream for one host and port, and HTTPException carries error messages.
 */
using System.Collections.Generic;

using System;
using System.Linq;

using System.IO;
using System.Net.Sockets;
using System.Text;

namespace HTTP {
	public class BaseHTTP {

		/// <summary>
		/// CR LF, the HTTP line terminator.
		/// </summary>
		protected static byte[] EOL = new byte[] { 13, 10 };
	}

	public class Headers {
		static byte[] EOL = new byte[] { 13, 10 };

		/// <summary>
		/// Keys keep the casing first used for a name; lookups go through GetAll's linear
		/// case-insensitive scan.
		/// </summary>
		Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();

		public void Add( string name, string value ) {

			GetAll( name ).Add( value );
		}

		public string Get( string name ) {

			List<string> values = GetAll( name );

			if ( values.Count == 0 ) return string.Empty;

			return values[ 0 ];
		}

		public bool Contains( string name ) {

			List<string> values = GetAll( name );

			if ( values.Count == 0 ) return false;

			return true;
		}

		/// <summary>
		/// A name that is not present is added with an empty list, so Get or Contains on a missing
		/// header leaves an empty entry; Write skips it because it has no values.
		/// </summary>
		public List<string> GetAll( string name ) {

			foreach ( string key in headers.Keys ) {

				if (string.Compare( name, key, true ) == 0 ) {

					return headers[ key ];
				}
			}

			List<string> newList = new List<string>();
			headers.Add( name, newList );

			return newList;
		}

		public void Set( string name, string value ) {

			List<string> values = GetAll( name );

			values.Clear();
			values.Add( value );
		}

		public void Pop( string name ) {

			// Matching here is exact and case-sensitive: Pop("content-type") leaves a
			// "Content-Type" entry in place.
			if ( headers.ContainsKey( name ) ) {

				headers.Remove( name );
			}
		}

		public void Write( BinaryWriter stream ) {

			foreach ( string key in headers.Keys ) {

				foreach ( string value in headers[ key ] ) {

					stream.Write( Encoding.ASCII.GetBytes( key + ": " + value ) );
					stream.Write( EOL );
				}
			}
		}

		public List<string> Keys {

			get {

				return headers.Keys.ToList();
			}
		}

		public void Clear() {

			headers.Clear();
		}
	}

	public class HttpConnection : IDisposable {

		#region HttpConnection Members

		public string host;
		public int port;

		public TcpClient client;
		public Stream stream;

		/// <summary>
		/// Opens only the socket; Dispose also disposes stream, so stream must be assigned before
		/// then.
		/// </summary>
		public void Connect() {

			client = new TcpClient();
			client.Connect( host, port );
		}

		#endregion

		#region IDisposable Members

		public void Dispose() {

			stream.Dispose();
			client.Close();
			client.Client.Close();
		}

		#endregion
	}

	public class HTTPException : Exception {

		public HTTPException( string message ) : base( message ) { }
	}
}
