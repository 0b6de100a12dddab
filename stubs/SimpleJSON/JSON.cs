// Stand-in for the SimpleJSON library: JSON.Parse handed on to System.Text.Json. A node converts
// implicitly to string only (its text for a string, its JSON for anything else); ToString gives its JSON.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return null;
            }
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }
    }

    public class JSONNode
    {
        readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public int Count
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Array:
                        return element.GetArrayLength();
                    case JsonValueKind.Object:
                        int count = 0;
                        foreach (JsonProperty property in element.EnumerateObject())
                        {
                            count++;
                        }
                        return count;
                    default:
                        return 0;
                }
            }
        }

        public JSONNode this[int aIndex]
        {
            get { return new JSONNode(element[aIndex]); }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement value;
                // A missing key gives a real null here; SimpleJSON gives a placeholder node that
                // only compares equal to null.
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out value) ? new JSONNode(value) : null;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            if ((object)d == null)
            {
                return null;
            }
            // For an object or array this gives its JSON, where SimpleJSON gives an empty string.
            return d.element.ValueKind == JsonValueKind.String ? d.element.GetString() : d.element.GetRawText();
        }

        public override string ToString()
        {
            return element.GetRawText();
        }
    }
}
