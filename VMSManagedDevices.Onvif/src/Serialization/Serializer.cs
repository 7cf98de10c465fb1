/*
 * Converts the driver's messages to and from JSON through two shared instances that differ only in
 * formatting: Default writes compact text and DefaultIndented writes indented text. Both leave out
 * members whose value is null and write enums by member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VMSManagedDevices.Serialization
{
    /// <summary>JSON of the driver's configuration, state and command messages.</summary>
    public class Serializer
    {
        private readonly JsonSerializerSettings _settings;

        /// <summary>
        /// The constructor is private, so the two static instances are the only ones, and every
        /// caller shares their settings.
        /// </summary>
        private Serializer(Formatting formatting)
        {
            _settings = new JsonSerializerSettings
            {
                Formatting = formatting,
                NullValueHandling = NullValueHandling.Ignore,
                Converters = { new StringEnumConverter() }
            };
        }

        public static Serializer Default { get; } = new Serializer(Formatting.None);

        public static Serializer DefaultIndented { get; } = new Serializer(Formatting.Indented);

        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, _settings);
        }

        public T Deserialize<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text, _settings);
        }

        public bool TryDeserialize<T>(string text, out T value)
        {
            try
            {
                value = Deserialize<T>(text);
                // A JSON text of "null" deserializes without error to null, and that also counts
                // as failure.
                return value != null;
            }
            catch (JsonException)
            {
                value = default;
                return false;
            }
        }
    }
}
