// Stand-in for Soomla's JSONObject: a JSON array of strings (Add, ToString), over Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Soomla
{
    public class JSONObject
    {
        private readonly JArray _items = new JArray();

        public void Add(string value)
        {
            _items.Add(value);
        }

        public override string ToString()
        {
            return _items.ToString(Formatting.None);
        }
    }
}
