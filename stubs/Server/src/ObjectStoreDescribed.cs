// Stand-in for the simulation server: what the store keeps beside an object's properties (see ObjectStore.cs).
using System.Collections.Generic;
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
        }

        /// <summary>
        /// The type it was created with, its label (name or label), its model's file, the descriptions of
        /// the expressions set on it (set(name, expression) makes a name of varnames), and a
        /// table's columns and rows as they were added.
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
                case "getColumnHeaders":
                    return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, more.Headers.ToArray()));
                default:
                    more.Rows.Clear();
                    return Primitive(null);
            }
        }
    }
}
