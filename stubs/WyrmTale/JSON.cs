// Replacement for WyrmTale's JSON class: the members the game calls, with parsing handed on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace WyrmTale
{
    public class JSON
    {
        private Dictionary<string, object> fields = new Dictionary<string, object>();

        // Setting it parses the text; the root must be a JSON object.
        public string serialized
        {
            set
            {
                using (JsonDocument document = JsonDocument.Parse(value))
                {
                    fields = document.RootElement.ValueKind == JsonValueKind.Object
                        ? ((JSON)FromElement(document.RootElement)).fields
                        : new Dictionary<string, object>();
                }
            }
        }

        // Strings, bools, numbers (int, else double), JSON objects, object[] for arrays; null when missing.
        public object this[string key]
        {
            get { return fields.TryGetValue(key, out object value) ? value : null; }
        }

        public int ToInt(string key)
        {
            return System.Convert.ToInt32(this[key], CultureInfo.InvariantCulture);
        }

        public string ToString(string key)
        {
            return System.Convert.ToString(this[key], CultureInfo.InvariantCulture);
        }

        public T[] ToArray<T>(string key)
        {
            if (!(this[key] is object[] items))
            {
                return new T[0];
            }
            T[] result = new T[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                result[i] = items[i] is T item ? item : (T)System.Convert.ChangeType(items[i], typeof(T), CultureInfo.InvariantCulture);
            }
            return result;
        }

        private static object FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSON json = new JSON();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        json.fields[property.Name] = FromElement(property.Value);
                    }
                    return json;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(FromElement(item));
                    }
                    return list.ToArray();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt32(out int number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
