// Replacement (stubs/) for the embedded JSON library that CsJsonObject calls as GallaRen.JSON.JSON:
// it hands the conversion on to the Newtonsoft.Json package.
using Newtonsoft.Json;

namespace GallaRen.JSON
{
    public class JSON
    {
        public delegate object GenericGetter(object obj);

        public static readonly JSON Instance = new JSON();

        public bool UseSerializerExtension { get; set; }

        public T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public string ToJSON(object obj, bool useExtensions)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
