// Stand-in for the JSON tree that the UTNotifications plugin parses its messages into (its JSON.Parse, in
// src, hands the text to JSONNode.Parse). The text is parsed by System.Text.Json and kept as a tree.
using System.Text.Json;

namespace UTNotifications
{
    public class JSONNode
    {
        readonly JsonElement _value;

        JSONNode(JsonElement value)
        {
            _value = value;
        }

        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }

        public override string ToString()
        {
            return _value.GetRawText();
        }
    }
}
