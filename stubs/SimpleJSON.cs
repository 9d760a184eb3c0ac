// Replacement for the SimpleJSON parser (not its code): the calls the game makes, handed on to
// System.Text.Json. A missing key reads as null, or 0 as a number.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement? value;

        JSONNode(JsonElement? value) { this.value = value; }

        public static JSONNode Parse(string aJSON)
        {
            using (var doc = JsonDocument.Parse(aJSON)) return new JSONNode(doc.RootElement.Clone());
        }

        public JSONNode this[string aKey] =>
            new JSONNode(value?.ValueKind == JsonValueKind.Object && value.Value.TryGetProperty(aKey, out var v) ? v : (JsonElement?)null);

        public int AsInt
        {
            get
            {
                if (value?.ValueKind == JsonValueKind.Number) return value.Value.TryGetInt32(out var i) ? i : (int)value.Value.GetDouble();
                return int.TryParse((string)this, out var n) ? n : 0;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            if (d?.value == null || d.value.Value.ValueKind == JsonValueKind.Null) return null;
            return d.value.Value.ValueKind == JsonValueKind.String ? d.value.Value.GetString() : d.value.Value.GetRawText();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.Parse(aJSON);
    }
}
