// Replacement for SimpleJson (namespace SimpleJson): reads and writes JSON through System.Text.Json; objects are JsonObject, arrays JsonArray, integers long, other numbers double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public string GetString(string key)
        {
            object value;
            return TryGetValue(key, out value) && value != null ? value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        public long GetLong(string key)
        {
            object value;
            return TryGetValue(key, out value) && value != null ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : 0L;
        }

        public bool GetBoolean(string key)
        {
            object value;
            return TryGetValue(key, out value) && value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public class JsonArray : List<object>
    {
    }

    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            // A plain cast here: T must be JsonObject, JsonArray or a primitive. SimpleJson would
            // map the JSON onto other types.
            return (T)DeserializeObject(json);
        }

        public static object DeserializeObject(string json)
        {
            // Invalid JSON throws JsonException here, not SimpleJson's SerializationException.
            using (JsonDocument document = JsonDocument.Parse(json))
                return Read(document.RootElement);
        }

        public static string SerializeObject(object json)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(writer, json);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                        obj[property.Name] = Read(property.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray();
                    foreach (JsonElement item in element.EnumerateArray())
                        array.Add(Read(item));
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long l;
                    return element.TryGetInt64(out l) ? (object)l : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue(value.ToString());
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                    Write(writer, item);
                writer.WriteEndArray();
            }
            else if (value is float)
            {
                writer.WriteNumberValue((float)value);
            }
            else if (value is double)
            {
                writer.WriteNumberValue((double)value);
            }
            else if (value is decimal)
            {
                writer.WriteNumberValue((decimal)value);
            }
            else if (value is ulong)
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (value is IConvertible)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else
            {
                // Other objects become their ToString text here, where SimpleJson writes their
                // public members as an object.
                writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
    }
}
