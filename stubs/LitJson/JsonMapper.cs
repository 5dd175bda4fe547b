// Stand-in for LitJson, the JSON library the scripts read their tables with: JsonMapper.ToObject and
// JsonData, handing the parsing to System.Text.Json. (LitJson 0.19.0 from NuGet has no float
// conversion, so ReadData's (float) casts would fail there.)
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return new JsonData(document.RootElement.Clone());
            }
        }
    }

    public class JsonData
    {
        readonly JsonElement element;
        internal JsonData(JsonElement element) { this.element = element; }

        public JsonData this[string name] { get { return new JsonData(element.GetProperty(name)); } }
        public JsonData this[int index] { get { return new JsonData(element[index]); } }
        public int Count { get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.EnumerateObject().Count(); } }

        public override string ToString()
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        }

        public static explicit operator int(JsonData data) { return data.element.GetInt32(); }
        public static explicit operator float(JsonData data) { return (float)data.element.GetDouble(); }
    }
}
