using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rennetor.NData
{
    /// <summary>
    /// Reads GUI data whose JSON names its class in "Type", a class of Rennetor.NData deriving from
    /// the one declared, as the CAD operations are named; without "Type", or with a name of no such
    /// class, the declared class (which the client then leaves aside, e.g. a widget it has no
    /// control for).
    /// </summary>
    public class NDataConverter : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JObject json = JObject.Load(reader);
            Type type = objectType;
            string name = (string)json["Type"];
            if (name != null)
            {
                type = typeof(NDataConverter).Assembly.GetType("Rennetor.NData." + name);
                if (type == null || !objectType.IsAssignableFrom(type))
                {
                    type = objectType;
                }
            }
            object value = Activator.CreateInstance(type);
            serializer.Populate(json.CreateReader(), value);
            return value;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
