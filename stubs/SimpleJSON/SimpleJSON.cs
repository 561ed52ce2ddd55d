// Stand-in for the SimpleJSON plugin: JSON.Parse and JSONNode with the members the game reads,
// handing the parsing on to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// Nodes are read-only views over a parsed JsonElement. There are no setters, so unlike
    /// SimpleJSON a node cannot be changed or built up in code.
    /// </summary>
    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool exists;

        internal JSONNode(JsonElement element) { this.element = element; exists = true; }
        internal JSONNode() { }

        /// <summary>A missing key or index gives an empty node, as SimpleJSON does.</summary>
        public JSONNode this[string key] => exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var v) ? new JSONNode(v) : new JSONNode();
        public JSONNode this[int index] => exists && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength() ? new JSONNode(element[index]) : new JSONNode();

        public int Count => !exists ? 0 : element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;
        public IEnumerable<string> Keys => exists && element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Select(p => p.Name).ToList() : new List<string>();

        public string Value =>
            !exists ? "" :
            element.ValueKind == JsonValueKind.String ? element.GetString() :
            element.ValueKind == JsonValueKind.Number || element.ValueKind == JsonValueKind.True || element.ValueKind == JsonValueKind.False ? element.GetRawText().ToLowerInvariant() : "";
        public double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
        public int AsInt => (int)AsDouble;
        public bool AsBool => bool.TryParse(Value, out bool b) ? b : !string.IsNullOrEmpty(Value) && AsDouble != 0;

        public static implicit operator string(JSONNode node) => node?.Value;
        public override string ToString() => exists ? element.GetRawText() : "";
    }

    public static class JSON
    {
        /// <summary>
        /// Comments and trailing commas are let through; other malformed text throws
        /// System.Text.Json's JsonException.
        /// </summary>
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }).RootElement.Clone());
    }
}
