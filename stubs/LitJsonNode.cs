// Stand-in for the JSON-node API that Data.cs reads under `using LitJson` (JSONNode), which the
// LitJson package does not have: each member hands on to the package's JsonData.
namespace LitJson
{
    public class JSONNode
    {
        readonly JsonData data;
        JSONNode(JsonData data) { this.data = data; }

        public static JSONNode Parse(string text) { return new JSONNode(JsonMapper.ToObject(text)); }

        /// <summary>An array's element, or an object's member by position.</summary>
        public JSONNode this[int index] { get { return new JSONNode(data[index]); } }
        public JSONNode this[string key] { get { return new JSONNode(data[key]); } }
        public int Count { get { return data.Count; } }

        public static explicit operator string(JSONNode node) { return node.data.ToString(); }
    }
}
