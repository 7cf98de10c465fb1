using System.Collections.Generic;

using Newtonsoft.Json.Linq;

namespace VMSManagedDevices.Serialization
{
    /// <summary>
    /// Configuration JSON made of named parts, e.g. {"Channel_Onvif": {...}, "Channel_Rtsp": {...}}.
    /// </summary>
    public class ConfigSerializer
    {
        public static ConfigSerializer Default { get; } = new ConfigSerializer();

        /// <summary>The part named <paramref name="key"/>, or default when the text or the part is missing.</summary>
        public T GetElement<T>(string json, string key)
        {
            // Malformed JSON throws from Parse. Only empty text, a non-object root, a missing key
            // or an explicit null give default.
            if (string.IsNullOrWhiteSpace(json) || !(JToken.Parse(json) is JObject root) ||
                !root.TryGetValue(key, out var element) || element.Type == JTokenType.Null)
            {
                return default;
            }

            // The part is turned back into text and run through Serializer, so that serializer's
            // settings apply to it.
            return Serializer.Default.Deserialize<T>(element.ToString());
        }

        public string Serialize(Dictionary<string, object> items)
        {
            return Serializer.Default.Serialize(items);
        }
    }
}
