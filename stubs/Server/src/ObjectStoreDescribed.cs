// Stand-in for the simulation server: what the store keeps beside an object's properties (see ObjectStore.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Rennetor.CommunicationUtil;

namespace Rennetor.Server
{
    public partial class ObjectStore
    {
        private readonly Dictionary<StoreObject, Described> described = new();

        /// <summary>
        /// An object's label, the descriptions of its named expressions, the rows of its table and
        /// the quantities a material's properties take as input.
        /// </summary>
        private sealed class Described
        {
            public string Label;
            public readonly Dictionary<string, string> Descriptions = new();
            public readonly List<string> Headers = new();
            public readonly List<double[]> Rows = new();
            public readonly List<string> Inputs = new();
            public readonly Dictionary<string, string> Info = new();
        }

        /// <summary>
        /// Notes a change of the model by the user: a model created has its author and date of
        /// creation, a change the date and who made it.
        /// </summary>
        public void Modified(int modelId, string user, bool created)
        {
            lock (this)
            {
                Dictionary<string, string> info = DescribedOf(objects[modelId]).Info;
                string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                if (created)
                {
                    info["author"] = user;
                    info["dateCreated"] = now;
                }
                info["dateModified"] = now;
                info["lastModifiedBy"] = user;
            }
        }

        /// <summary>
        /// The type it was created with, its label (name or label), its model's file, the descriptions of
        /// the expressions set on it (set(name, expression) makes a name of varnames), and a
        /// table's columns and rows as they were added, the renaming and clearing of the names, and
        /// the information a model entity gives (author, comments, version as set, the dates and
        /// user of its creation and last change, whether it is active).
        /// </summary>
        private JsonObject CallDescribed(StoreObject target, string method, List<Value> args)
        {
            if (!described.TryGetValue(target, out Described more))
            {
                more = described[target] = new Described();
            }
            switch (method)
            {
                case "getType":
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING, target.Type));
                case "getFilePath":
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING, objects[target.ModelId].FilePath));
                case "varnames":
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, target.Properties.Keys.ToArray()));
                case "name" when args.Count == 0:
                case "label" when args.Count == 0:
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING, more.Label ?? target.Tag));
                case "name":
                case "label":
                    more.Label = Text(args, 0);
                    return Entity(target);
                case "descr" when args.Count == 1:
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING, more.Descriptions.GetValueOrDefault(Text(args, 0), "")));
                case "descr":
                    more.Descriptions[Text(args, 0)] = Text(args, 1);
                    return Entity(target);
                case "addColumns":
                    double[][] columns = (double[][])args[1].Data;
                    more.Headers.AddRange((string[])args[0].Data);
                    for (int i = 0; i < columns.Length; i++)
                    {
                        if (i < more.Rows.Count)
                        {
                            more.Rows[i] = more.Rows[i].Concat(columns[i]).ToArray();
                        }
                        else
                        {
                            more.Rows.Add(columns[i]);
                        }
                    }
                    return Primitive(null);
                case "addRow":
                    more.Rows.Add((double[])args[0].Data);
                    return Primitive(null);
                case "getNRows":
                    return Primitive(new Value(DataTypeSerializer.CLASS_INT, more.Rows.Count));
                case "getReal":
                    return Primitive(new Value(DataTypeSerializer.CLASS_DOUBLE_MATRIX, more.Rows.ToArray()));
                case "addInput":
                    more.Inputs.Add(Text(args, 0));
                    return Entity(target);
                case "rename":
                    if (target.Properties.Remove(Text(args, 0), out Value renamed))
                    {
                        target.Properties[Text(args, 1)] = renamed;
                    }
                    if (more.Descriptions.Remove(Text(args, 0), out string description))
                    {
                        more.Descriptions[Text(args, 1)] = description;
                    }
                    return Entity(target);
                case "clear":
                    target.Properties.Clear();
                    more.Descriptions.Clear();
                    return Entity(target);
                case "active":
                    more.Info[method] = args[0].Data.ToString();
                    return Entity(target);
                case "isActive":
                    return Primitive(new Value(DataTypeSerializer.CLASS_BOOLEAN, more.Info.GetValueOrDefault("active", "True") == "True"));
                case "author" or "comments" or "version" when args.Count == 1:
                    more.Info[method] = Text(args, 0);
                    return Entity(target);
                case "author":
                case "comments":
                case "version":
                case "dateCreated":
                case "dateModified":
                case "lastModifiedBy":
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING, more.Info.GetValueOrDefault(method, "")));
                case "getUsedProducts":
                    // The stand-in has no products (it grants no licence): a model uses none.
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, new string[0]));
                case "getColumnHeaders":
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, more.Headers.ToArray()));
                default:
                    more.Rows.Clear();
                    return Primitive(null);
            }
        }

        /// <summary>
        /// What a saved object keeps beside its properties.
        /// </summary>
        private JsonObject SaveDescribed(StoreObject entity)
        {
            Described more = DescribedOf(entity);
            return new JsonObject
            {
                ["label"] = more.Label,
                ["descriptions"] = new JsonObject(more.Descriptions.Select(d => KeyValuePair.Create(d.Key, (JsonNode)d.Value))),
                ["info"] = new JsonObject(more.Info.Select(d => KeyValuePair.Create(d.Key, (JsonNode)d.Value))),
                ["headers"] = new JsonArray(more.Headers.Select(h => (JsonNode)h).ToArray()),
                ["rows"] = Convert.ToBase64String(Values.Encode(new Value(DataTypeSerializer.CLASS_DOUBLE_MATRIX, more.Rows.ToArray()))),
                ["inputs"] = new JsonArray(more.Inputs.Select(i => (JsonNode)i).ToArray()),
                ["created"] = createdWith.TryGetValue(entity, out List<Value> args) ? new JsonArray(args.Select(a => (JsonNode)Convert.ToBase64String(Values.Encode(a))).ToArray()) : null
            };
        }

        private void LoadDescribed(JsonObject saved, StoreObject entity)
        {
            Described more = DescribedOf(entity);
            more.Label = (string)saved["label"];
            foreach (var description in saved["descriptions"].AsObject())
            {
                more.Descriptions[description.Key] = (string)description.Value;
            }
            foreach (var info in saved["info"].AsObject())
            {
                more.Info[info.Key] = (string)info.Value;
            }
            more.Headers.AddRange(saved["headers"].AsArray().Select(h => (string)h));
            more.Rows.AddRange((double[][])Values.Decode(Convert.FromBase64String((string)saved["rows"])).Data);
            more.Inputs.AddRange(saved["inputs"].AsArray().Select(i => (string)i));
            if (saved["created"] is JsonArray created)
            {
                createdWith[entity] = created.Select(a => Values.Decode(Convert.FromBase64String((string)a))).ToList();
            }
        }
    }
}
