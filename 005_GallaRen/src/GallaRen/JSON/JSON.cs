using System.Web.Script.Serialization;

namespace GallaRen.JSON
{
    /// <summary>
    /// The JSON conversion behind CsJsonObject, done by the framework's JavaScriptSerializer.
    /// </summary>
    public class JSON
    {
        public delegate object GenericGetter(object obj);

        public static readonly JSON Instance = new JSON();

        public bool UseSerializerExtension { get; set; }

        public T ToObject<T>(string json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }

        public string ToJSON(object obj, bool useExtensions)
        {
            return new JavaScriptSerializer().Serialize(obj);
        }
    }
}
