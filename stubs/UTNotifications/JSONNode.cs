// Stand-in for UTNotifications' SimpleJSON node, read over Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace UTNotifications
{
    public class JSONNode
    {
        private readonly JToken _token;

        private JSONNode(JToken token)
        {
            _token = token;
        }

        public static JSONNode Parse(string json)
        {
            return new JSONNode(JToken.Parse(json));
        }

        public JSONNode this[string key] => _token is JObject obj && obj[key] != null ? new JSONNode(obj[key]) : null;

        public string Value => _token is JValue value ? value.ToString() : ToString();

        public override string ToString()
        {
            return _token.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
