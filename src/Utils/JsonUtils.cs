/*
 * Converts between JSON text and objects with Json.NET in two families. GetJsonString and the
 * GetObjectFromJson overloads carry .NET type names in the text. Serialize and the Deserialize
 * overloads instead plug in converters that hand supported types to ModelParser and write floating
 * numbers with four decimals. The untyped Deserialize builds plain dictionaries, arrays and
 * primitives from a JToken tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DebugLogs;
using Scripts.Common.Helpers;
using System.Text.RegularExpressions;
using System.Globalization;

using Guilds.Parsing;

namespace Utils
{
    public class JsonUtils
    {
      
        /// <summary>
        /// Конвертация объекта в строковое представление.
        /// </summary>
        public static string GetJsonString(object input, TypeNameHandling naming = TypeNameHandling.All)
        {
			// With the default TypeNameHandling.All, objects and collections are written with a
			// $type property, which GetObjectFromJson reads back.
			JsonSerializerSettings serializeSettings = new JsonSerializerSettings
			{
				TypeNameHandling = naming
			};

            string value = string.Empty;

            try
            {
                value = JsonConvert.SerializeObject(input, Formatting.Indented, serializeSettings);
            } catch (Exception error)
            {
                throw error;
            }

            return value;
        }

        /// <summary>
        /// Конвертация строки в заданый тип.
        /// </summary>
        public static T GetObjectFromJson<T>(string input)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.All
            };
            T output = default(T);
            try
            {
                // Because TypeNameHandling.All is set, a $type property in the input decides which
                // concrete type is created.
                output = JsonConvert.DeserializeObject<T>(input, settings);
            }
            catch (Exception e)
            {
                // The failure is logged under Common and then rethrown, so callers such as
                // ApplicationSettings.Instance still see the exception.
                D.Log("Common", e);
                throw e;
            }

            return output;
        }

        /// <summary>
        /// Конвертация строки в заданый тип.
        /// </summary>
        public static object GetObjectFromJson(string input, Type type)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.All
            };
            object output = null;
            try
            {
                output = JsonConvert.DeserializeObject(input, type, settings);
            }
            catch (Exception e)
            {
                throw e;
            }

            return output;
        }

        /// <summary>
        /// Компиляция файла настроек, без /*...*/.
        /// </summary>
        public static string RemoveJsonComments(string str)
        {
            if (str == null)
                throw new ArgumentNullException("str");

            Regex multiline = new Regex(@"/\*.*?\*/", RegexOptions.Singleline);

            return multiline.Replace(str, string.Empty); ;
        }

        public class ToBasicJsonConverter : JsonConverter
        {
            public override void WriteJson(
                JsonWriter writer, object value, JsonSerializer serializer
            )
            {
                // The value is first reduced by ModelParser.ToBasic. Only a double or float result
                // is written as raw text with four decimals, e.g. 0.5 becomes 0.5000; any other
                // result goes through WriteValue.
                object basicValue = ModelParser.ToBasic(value);

                if (basicValue is double || basicValue is float)
                {
                    double number = Convert.ToDouble(basicValue, CultureInfo.InvariantCulture);
                    writer.WriteRawValue(number.ToString("0.0000", CultureInfo.InvariantCulture));
                } else
                {
                    writer.WriteValue(basicValue);
                }
            }

            public override object ReadJson(
                JsonReader reader, Type objectType,
                object existingValue, JsonSerializer serializer
            )
            {
                throw new NotSupportedException();
            }

            public override bool CanRead { get { return false; } }
            public override bool CanWrite { get { return true; } }

            public override bool CanConvert(Type objectType)
            {
                return ModelParser.CanToBasic(objectType);
            }
        }

        public class FromBasicJsonConverter : JsonConverter
        {
            public override void WriteJson(
                JsonWriter writer, object value, JsonSerializer serializer
            )
            {
                throw new NotSupportedException();
            }

            public override object ReadJson(
                JsonReader reader, Type objectType,
                object existingValue, JsonSerializer serializer
            )
            {
                // Only reader.Value, the current token's primitive value, is handed to
                // ModelParser.FromBasic together with the target type.
                return ModelParser.FromBasic(objectType, reader.Value);
            }

            public override bool CanRead { get { return true; } }
            public override bool CanWrite { get { return false; } }

            public override bool CanConvert(Type objectType)
            {
                return ModelParser.CanFromBasic(objectType);
            }
        }

        public class PrecisionJsonConverter : JsonConverter
        {
            public override void WriteJson(
                JsonWriter writer, object value, JsonSerializer serializer
            )
            {
                // The float or double is widened to double and rounded to four decimals in
                // invariant culture. For example, 3.14159 is written as 3.1416 and 2 as 2.0000,
                // always with a dot separator.
                double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                writer.WriteRawValue(number.ToString("0.0000", CultureInfo.InvariantCulture));
            }

            public override object ReadJson(
                JsonReader reader, Type objectType,
                object existingValue, JsonSerializer serializer
            )
            {
                return reader.ReadAsDouble();
            }

            /// <summary>
            /// Reading is disabled, so on input Json.NET parses floating numbers itself and this
            /// converter only shapes output.
            /// </summary>
            public override bool CanRead { get { return false; } }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(double) || objectType == typeof(float);
            }
        }

        public static T Deserialize<T>(AJSValue value)
        {
            // Renders the value with JsHelper.JSON.ToString and feeds that text to the string
            // overload, so the same converters apply.
            return Deserialize<T>(JsHelper.JSON.ToString(value));
        }

        public static T Deserialize<T>(string value)
        {
                // Json.NET asks the converters in the order given, so FromBasicJsonConverter is
                // tried first. PrecisionJsonConverter cannot read, so it takes no part here.
                T obj = JsonConvert.DeserializeObject<T>(value,
                    new FromBasicJsonConverter(),
                    new PrecisionJsonConverter()
                );
                return obj;
        }

        public static object Deserialize(string value, Type type)
        {
                object obj = JsonConvert.DeserializeObject(value, type,
                    new FromBasicJsonConverter(),
                    new PrecisionJsonConverter()
                );
                return obj;
        }

        public static object Deserialize(string value)
        {
            // Empty and whitespace-only input are rejected with distinct messages before
            // JToken.Parse runs.
            if (string.IsNullOrEmpty(value))
                throw new Exception("JsonUtils: Try deserialized empty string");

            if (string.IsNullOrEmpty(value.Trim()))
                throw new Exception("JsonUtils: Try deserialized spaces string \"" + value + "\"");

                JToken token = JToken.Parse(value);
                return ToObject(token);
        }

        public static string Serialize(object value, Formatting options = Formatting.None)
        {
            // ToBasicJsonConverter comes first, so for a type both converters accept, the
            // ModelParser path wins. The default Formatting.None gives compact single-line output.
            string json = JsonConvert.SerializeObject(value, options,
                new ToBasicJsonConverter(),
                new PrecisionJsonConverter()
            );
            return json;
        }

        private static object ToObject(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    // A JSON object becomes Dictionary<string, object> with each property value
                    // converted recursively, e.g. {"a":1} maps a to the long 1.
                    return token.Children<JProperty>()
                                .ToDictionary(
                                    prop => prop.Name,
                                    prop => ToObject(prop.Value)
                                );

                case JTokenType.Array:
                    var objects = token
                    .Select(ToObject);

                    // When every element is an object, the result is typed as Dictionary<string,
                    // object>[]; a mixed array such as [1, {}] stays object[]. All is true for an
                    // empty array, so [] yields an empty dictionary array.
                    var areAllObjectsKeyValue = token
                        .Children()
                        .All(t => t.Type == JTokenType.Object);

                    if (areAllObjectsKeyValue)
                        return objects
                            .Cast<Dictionary<string, object>>()
                            .ToArray();

                    return objects
                        .ToArray();

                default:
                    // Primitives, including null, return the JValue's underlying value, such as a
                    // string, long, double or bool.
                    return ((JValue)token).Value;
            }
        }
    }
}
