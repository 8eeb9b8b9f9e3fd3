// Stand-in for SimpleJSON: the parsing is handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json) => new JSONNode(JsonDocument.Parse(json).RootElement);
    }

    public class JSONNode
    {
        protected readonly JsonElement Element;
        public JSONNode(JsonElement element) { Element = element; }
        public JSONNode this[string key] => new JSONNode(Element.GetProperty(key));
        public JSONNode this[int index] => new JSONNode(Element[index]);
        public string Value => Element.ValueKind == JsonValueKind.String ? Element.GetString() : Element.GetRawText();
        /// <summary>
        /// Strings and fractions throw here, where SimpleJSON parses the value's text.
        /// </summary>
        public int AsInt => Element.GetInt32();
        public JSONArray AsArray => new JSONArray(Element);
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        public JSONArray(JsonElement element) : base(element) { }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            foreach (var item in Element.EnumerateArray()) yield return new JSONNode(item);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
