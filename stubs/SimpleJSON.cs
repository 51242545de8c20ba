// Stand-in for the SimpleJSON library (no package of that name is served), wrapping the
// framework's System.Text.Json: ToString() of a string node keeps its quotes, the (string) cast
// gives the bare text, and a missing entry compares equal to null.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => new JSONNode(JsonNode.Parse(aJSON));
    }

    public class JSONNode
    {
        readonly JsonNode node;
        internal JSONNode(JsonNode node) { this.node = node; }

        public JSONNode this[string aKey] => new JSONNode(node is JsonObject o && o.TryGetPropertyValue(aKey, out JsonNode v) ? v : null);
        public JSONNode this[int aIndex] => new JSONNode(node is JsonArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);
        public int Count => node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0;

        public override string ToString() => node?.ToJsonString() ?? "";
        public static explicit operator string(JSONNode d) => d?.node?.ToString();

        public static bool operator ==(JSONNode a, object b) => b is null ? a is null || a.node is null : ReferenceEquals(a, b);
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => node?.GetHashCode() ?? 0;
    }
}
