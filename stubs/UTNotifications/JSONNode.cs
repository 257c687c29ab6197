// Stand-in for UTNotifications' SimpleJSON node, parsed and printed by Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace UTNotifications
{
    /// <summary>
    /// SimpleJSON's JSONNode also has indexers and typed values, which are missing here.
    /// </summary>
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

        public override string ToString()
        {
            return _token.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
