using Newtonsoft.Json;

namespace MideRel.Utils
{
    /// <summary>
    /// JSON text of objects over Newtonsoft.Json, as the player-pref fields store them.
    /// </summary>
    public static class JsonExtensions
    {
        public static string Serialize(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Text that is no valid JSON for T gives default(T) (null for classes).
        /// </summary>
        public static T Deserialize<T>(this string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Writes the members named in the JSON text into an existing object.
        /// </summary>
        public static void PopulateObject(this string json, object target)
        {
            JsonConvert.PopulateObject(json, target);
        }
    }
}
