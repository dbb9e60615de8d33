using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Rennetor.Communication.Util
{
    /// <summary>
    /// Reads the JSON text the server returns into plain objects: a JSON object becomes a
    /// Dictionary, an array a List, and a value its string, number, boolean or null.
    /// </summary>
    public class JSONConverter
    {
        public static Dictionary<string, object> fromJSON(string json)
        {
            return (Dictionary<string, object>)ToPlain(JObject.Parse(json));
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(property => property.Name, property => ToPlain(property.Value));
                case JTokenType.Array:
                    return token.Select(ToPlain).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
