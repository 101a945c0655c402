// Stand-in for the Haxe standard library (haxe.Json, haxe.format.JsonParser, JsonPrinter): JSON text to
// Haxe values (anonymous objects, Arrays, Int when integral, Float, String, Bool, null) and back.
using System;
using System.Globalization;
using System.Text;
using haxe.lang;

namespace haxe
{
	public static class Json
	{
		public static object parse(string text)
		{
			return new haxe.format.JsonParser(text).parseRec();
		}

		public static string stringify(object value, object replacer, string space)
		{
			return haxe.format.JsonPrinter.print(value, replacer, space);
		}
	}
}

namespace haxe.format
{
	public class JsonParser
	{
		readonly string str;
		int pos;

		public JsonParser(string str)
		{
			this.str = str;
		}

		public object parseRec()
		{
			object v = Value();
			SkipSpace();
			if (pos < str.Length)
				Fail();
			return v;
		}

		void Fail()
		{
			throw HaxeException.wrap("Invalid char " + (pos < str.Length ? str[pos].ToString() : "EOF") + " at position " + pos);
		}

		void SkipSpace()
		{
			while (pos < str.Length && (str[pos] == ' ' || str[pos] == '\t' || str[pos] == '\r' || str[pos] == '\n'))
				pos++;
		}

		object Value()
		{
			SkipSpace();
			if (pos >= str.Length)
				Fail();
			char c = str[pos];
			switch (c)
			{
				case '{':
				{
					pos++;
					DynamicObject obj = new DynamicObject();
					SkipSpace();
					if (pos < str.Length && str[pos] == '}')
					{
						pos++;
						return obj;
					}
					while (true)
					{
						SkipSpace();
						if (pos >= str.Length || str[pos] != '"')
							Fail();
						pos++;
						string key = String();
						SkipSpace();
						if (pos >= str.Length || str[pos] != ':')
							Fail();
						pos++;
						object v = Value();
						obj.__hx_setField(key, FieldLookup.hash(key), v, false);
						SkipSpace();
						if (pos < str.Length && str[pos] == ',')
						{
							pos++;
							continue;
						}
						if (pos < str.Length && str[pos] == '}')
						{
							pos++;
							return obj;
						}
						Fail();
					}
				}
				case '[':
				{
					pos++;
					haxe.root.Array<object> arr = new haxe.root.Array<object>();
					SkipSpace();
					if (pos < str.Length && str[pos] == ']')
					{
						pos++;
						return arr;
					}
					while (true)
					{
						arr.push(Value());
						SkipSpace();
						if (pos < str.Length && str[pos] == ',')
						{
							pos++;
							continue;
						}
						if (pos < str.Length && str[pos] == ']')
						{
							pos++;
							return arr;
						}
						Fail();
					}
				}
				case '"':
					pos++;
					return String();
				case 't':
					Word("true");
					return true;
				case 'f':
					Word("false");
					return false;
				case 'n':
					Word("null");
					return null;
				default:
					if (c == '-' || (c >= '0' && c <= '9'))
						return Number();
					Fail();
					return null;
			}
		}

		void Word(string w)
		{
			if (string.CompareOrdinal(str, pos, w, 0, w.Length) != 0)
				Fail();
			pos += w.Length;
		}

		object Number()
		{
			int start = pos;
			if (str[pos] == '-')
				pos++;
			bool isFloat = false;
			while (pos < str.Length)
			{
				char c = str[pos];
				if (c >= '0' && c <= '9')
					pos++;
				else if (c == '.' || c == 'e' || c == 'E' || c == '+' || c == '-')
				{
					isFloat |= c == '.';
					pos++;
				}
				else
					break;
			}
			string s = str.Substring(start, pos - start);
			double f;
			if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			{
				pos = start;
				Fail();
			}
			// Without a decimal point, integral values within Int range become Int, as in Haxe's parser.
			if (!isFloat && f >= int.MinValue && f <= int.MaxValue && f == System.Math.Floor(f))
				return (int) f;
			return f;
		}

		string String()
		{
			StringBuilder sb = null;
			int start = pos;
			while (true)
			{
				if (pos >= str.Length)
					throw HaxeException.wrap("Unclosed string");
				char c = str[pos++];
				if (c == '"')
					break;
				if (c != '\\')
				{
					if (sb != null)
						sb.Append(c);
					continue;
				}
				if (sb == null)
					sb = new StringBuilder(str, start, pos - 1 - start, 64);
				if (pos >= str.Length)
					throw HaxeException.wrap("Unclosed string");
				char e = str[pos++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case '/': case '\\': case '"': sb.Append(e); break;
					case 'u':
						if (pos + 4 > str.Length)
							Fail();
						sb.Append((char) Convert.ToInt32(str.Substring(pos, 4), 16));
						pos += 4;
						break;
					default:
						throw HaxeException.wrap("Invalid escape sequence \\" + e + " at position " + (pos - 1));
				}
			}
			return sb != null ? sb.ToString() : str.Substring(start, pos - 1 - start);
		}
	}

	public class JsonPrinter
	{
		readonly StringBuilder buf = new StringBuilder();
		readonly string indent;
		int level;

		JsonPrinter(string space)
		{
			this.indent = space;
		}

		// The replacer is not supported (the callers pass null).
		public static string print(object o, object replacer, string space)
		{
			JsonPrinter p = new JsonPrinter(space);
			p.Write(o);
			return p.buf.ToString();
		}

		void NewLine()
		{
			if (indent == null)
				return;
			buf.Append('\n');
			for (int i = 0; i < level; i++)
				buf.Append(indent);
		}

		void Write(object v)
		{
			if (v == null)
			{
				buf.Append("null");
				return;
			}
			if (v is string)
			{
				Quote((string) v);
				return;
			}
			if (v is bool)
			{
				buf.Append((bool) v ? "true" : "false");
				return;
			}
			if (v is int)
			{
				buf.Append(((int) v).ToString(CultureInfo.InvariantCulture));
				return;
			}
			if (v is double || v is float || v is long)
			{
				double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
				buf.Append(double.IsNaN(d) || double.IsInfinity(d) ? "null" : Runtime.DoubleToString(d));
				return;
			}
			haxe.root.Array arr = v as haxe.root.Array;
			if (arr != null)
			{
				buf.Append('[');
				level++;
				for (int i = 0; i < arr.length; i++)
				{
					if (i > 0)
						buf.Append(',');
					NewLine();
					Write(arr[i]);
				}
				level--;
				if (arr.length > 0)
					NewLine();
				buf.Append(']');
				return;
			}
			if (v is haxe.lang.Enum)
			{
				buf.Append(((haxe.lang.Enum) v).index);
				return;
			}
			if (v is Function)
			{
				buf.Append("\"<fun>\"");
				return;
			}
			// Haxe's JsonPrinter writes a StringMap's entries as a JSON object, but here a
			// StringMap falls into this branch, and HxObject.__hx_getFields finds no public fields
			// on it, so it prints as {}.
			haxe.root.Array<object> names = haxe.root.Reflect.fields(v);
			buf.Append('{');
			level++;
			for (int i = 0; i < names.length; i++)
			{
				string name = (string) names[i];
				if (i > 0)
					buf.Append(',');
				NewLine();
				Quote(name);
				buf.Append(indent != null ? ": " : ":");
				Write(haxe.root.Reflect.field(v, name));
			}
			level--;
			if (names.length > 0)
				NewLine();
			buf.Append('}');
		}

		void Quote(string s)
		{
			buf.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': buf.Append("\\\""); break;
					case '\\': buf.Append("\\\\"); break;
					case '\n': buf.Append("\\n"); break;
					case '\r': buf.Append("\\r"); break;
					case '\t': buf.Append("\\t"); break;
					case '\b': buf.Append("\\b"); break;
					case '\f': buf.Append("\\f"); break;
					default:
						if (c < 0x20)
							buf.Append("\\u").Append(((int) c).ToString("x4"));
						else
							buf.Append(c);
						break;
				}
			}
			buf.Append('"');
		}
	}
}
