// Stand-in for JsonFx's JsonReader: reads JSON into an object's public fields through Newtonsoft.Json.
namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings);
        }
    }
}
