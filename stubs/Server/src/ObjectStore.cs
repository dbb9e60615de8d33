// Stand-in for the simulation server: the plain object store behind the API calls (see Program.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Rennetor.CommunicationUtil;

namespace Rennetor.Server
{
    /// <summary>
    /// A model object: its client class, tag, stored properties, the objects created in it and
    /// the lists its accessors return.
    /// </summary>
    public class StoreObject
    {
        public string Type;
        public int ModelId;
        public int Id;
        public string ClassName;
        public string Tag;
        public string FilePath;
        public Dictionary<string, Value> Properties = new();
        public List<StoreObject> Children = new();
        public Dictionary<string, StoreObject> Lists = new();
        public StoreObject Parent;
    }

    /// <summary>
    /// Models by tag and objects by id, shared by all sessions. A call does what its name says to
    /// what is stored: set stores a property and get* returns it, create adds an object and tags,
    /// size and remove work on what was created, an accessor returns its list. Nothing is
    /// computed beyond that.
    /// </summary>
    public partial class ObjectStore
    {
        private readonly IDeclaredTypes types;
        private readonly List<StoreObject> models = new();
        private readonly Dictionary<int, StoreObject> objects = new();
        private int lastId;

        public ObjectStore(IDeclaredTypes types)
        {
            this.types = types;
        }

        public JsonObject CallUtil(string method, byte[] arguments, Dictionary<string, string> preferences)
        {
            List<Value> args = Values.ReadArguments(arguments);
            lock (this)
            {
                switch (method)
                {
                    case "create":
                        if (FindModel(Text(args, 0)) != null)
                        {
                            throw new StandInException("Duplicate_tag " + Text(args, 0));
                        }
                        StoreObject model = New(null, types.ReturnedClass(null, method, args.Count), Text(args, 0));
                        models.Add(model);
                        return Entity(model);
                    case "model":
                        return Entity(Model(Text(args, 0)));
                    case "load":
                    case "loadCopy":
                        StoreObject loaded = Load(JsonNode.Parse(File.ReadAllText(Text(args, 1))).AsObject(), null, types.ReturnedClass(null, method, args.Count));
                        loaded.Tag = Text(args, 0);
                        loaded.FilePath = method == "load" ? Text(args, 1) : null;
                        models.RemoveAll(m => m.Tag == loaded.Tag);
                        models.Add(loaded);
                        return Entity(loaded);
                    case "tags":
                        return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, models.Select(m => m.Tag).ToArray()));
                    case "remove":
                        models.Remove(Model(Text(args, 0)));
                        return Primitive(null);
                    case "clear":
                        models.Clear();
                        return Primitive(null);
                    case "serverDisplay":
                    case "serverLog":
                        // The server shows the client's message on its console.
                        Console.Error.WriteLine(method + " " + args[args.Count - 1].Data);
                        return Primitive(null);
                    case "getPreference":
                        lock (preferences)
                        {
                            return Primitive(new Value(DataTypeSerializer.CLASS_STRING, preferences.GetValueOrDefault(Text(args, 0))));
                        }
                    case "setPreference":
                        lock (preferences)
                        {
                            preferences[Text(args, 0)] = Text(args, 1);
                        }
                        return Primitive(null);
                    case "listPreferences":
                        lock (preferences)
                        {
                            return Primitive(new Value(DataTypeSerializer.CLASS_STRING, string.Join("\n", preferences.Select(p => p.Key + "=" + p.Value))));
                        }
                    case "hasProduct":
                    case "hasProductForFile":
                    case "hasProductForFileOnServer":
                    case "checkoutLicense":
                    case "checkoutLicenseForFile":
                    case "checkoutLicenseForFileOnServer":
                        // The stand-in has no licences to give.
                        return Primitive(new Value(DataTypeSerializer.CLASS_BOOLEAN, false));
                    case "showProgress":
                        // The stand-in runs without a window: it shows no progress.
                        return Primitive(new Value(DataTypeSerializer.CLASS_BOOLEAN, false));
                    default:
                        throw new StandInException("Unknown_method " + method);
                }
            }
        }

        public JsonObject CallMethod(int modelId, int objectId, string method, byte[] arguments)
        {
            List<Value> args = Values.ReadArguments(arguments);
            lock (this)
            {
                StoreObject target = Object(modelId, objectId);
                if (CallComputed(target, method, args) is JsonObject computed)
                {
                    return computed;
                }
                JsonObject rendered = Rendered(target, method);
                if (rendered != null)
                {
                    return rendered;
                }
                switch (method)
                {
                    case "getType":
                    case "name":
                    case "label":
                    case "getFilePath":
                    case "descr":
                    case "varnames":
                    case "addColumns":
                    case "addRow":
                    case "getNRows":
                    case "getReal":
                    case "getColumnHeaders":
                    case "clearTableData":
                    case "addInput":
                    case "rename":
                    case "active":
                    case "isActive":
                    case "author":
                    case "comments":
                    case "version":
                    case "dateCreated":
                    case "dateModified":
                    case "lastModifiedBy":
                    case "getUsedProducts":
                        return CallDescribed(target, method, args);
                    case "get" when IsList(target) && args.Count == 1:
                        return Entity(Child(target, Text(args, 0)));
                    case "index" when IsList(target):
                        return Primitive(new Value(DataTypeSerializer.CLASS_INT, target.Children.FindIndex(c => c.Tag == Text(args, 0))));
                    case "clear" when IsList(target):
                        target.Children.Clear();
                        return Primitive(null);
                    case "clear":
                        return CallDescribed(target, method, args);
                    case "set":
                        target.Properties[Text(args, 0)] = args[1];
                        if (args.Count == 3 && args[1].Code is DataTypeSerializer.CLASS_STRING or DataTypeSerializer.CLASS_DOUBLE && args[2].Data is string description)
                        {
                            // set(name, expression, description)
                            DescribedOf(target).Descriptions[Text(args, 0)] = description;
                        }
                        return Entity(target);
                    case "hasProperty":
                        return Primitive(new Value(DataTypeSerializer.CLASS_BOOLEAN, target.Properties.ContainsKey(Text(args, 0))));
                    case "properties":
                        return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, target.Properties.Keys.ToArray()));
                    case "tag":
                        return Primitive(new Value(DataTypeSerializer.CLASS_STRING, target.Tag));
                    case "scope":
                        return Primitive(new Value(DataTypeSerializer.CLASS_STRING, Scope(target)));
                    case "create":
                        StoreObject into = Items(target);
                        if (into.Children.Any(c => c.Tag == Text(args, 0)))
                        {
                            throw new StandInException("Duplicate_tag " + Text(args, 0));
                        }
                        StoreObject created = New(into, types.ReturnedClass(target.ClassName, method, args.Count), Text(args, 0));
                        created.Type = args.Count > 1 ? args[1].Data as string : null;
                        Created(created, args);
                        into.Children.Add(created);
                        Initialise(created);
                        return Entity(created);
                    case "tags":
                        return Primitive(new Value(DataTypeSerializer.CLASS_STRING_ARRAY, Items(target).Children.Select(c => c.Tag).ToArray()));
                    case "size":
                        return Primitive(new Value(DataTypeSerializer.CLASS_INT, Items(target).Children.Count));
                    case "remove":
                        // Removing what is not there is no error: the client clears a tag before it creates it.
                        // A list removes an item; a named expression (param().remove) removes the name.
                        Items(target).Children.RemoveAll(c => c.Tag == Text(args, 0));
                        target.Properties.Remove(Text(args, 0));
                        DescribedOf(target).Descriptions.Remove(Text(args, 0));
                        return IsList(target) ? Primitive(null) : Entity(target);
                    case "save":
                        // Without a file name the model goes back to the file it came from.
                        target.FilePath = args.Count > 0 ? Text(args, 0) : target.FilePath ?? throw new StandInException("No_file_name");
                        File.WriteAllText(target.FilePath, Save(target).ToJsonString());
                        return Primitive(null);
                }
                if (method.StartsWith("get") && args.Count == 1 && args[0].Code == DataTypeSerializer.CLASS_STRING)
                {
                    // The value as the client declares it: a number set where a text is read
                    // comes as its text, a property never set as the declared type's empty value.
                    string declared = types.ReturnedType(target.ClassName, method, args.Count);
                    if (!target.Properties.TryGetValue(Text(args, 0), out Value value))
                    {
                        return Primitive(Values.Empty(declared) ?? throw new StandInException("Unknown_property " + Text(args, 0)));
                    }
                    return Primitive(declared == "System.String" && Values.Text(value) != null ? new Value(DataTypeSerializer.CLASS_STRING, Values.Text(value)) : value);
                }
                string listClass = types.ReturnedClass(target.ClassName, method, 0);
                if (listClass != null && args.Count <= 1)
                {
                    if (!target.Lists.TryGetValue(method, out StoreObject list))
                    {
                        list = target.Lists[method] = New(target, listClass, method);
                    }
                    return Entity(args.Count == 0 ? list : Child(list, Text(args, 0)));
                }
                if (types.IsAction(target.ClassName, method, args.Count))
                {
                    // Nothing is simulated: the action is taken and answered without a value.
                    return Primitive(null);
                }
                throw new StandInException("Unknown_method " + method);
            }
        }

        /// <summary>
        /// One item of a list: the item, null past the end, or the list's size when the list
        /// changed since the client began.
        /// </summary>
        public JsonObject Item(int modelId, int objectId, int origSize, int item)
        {
            lock (this)
            {
                StoreObject list = Object(modelId, objectId);
                if (list.Children.Count != origSize)
                {
                    return Primitive(new Value(DataTypeSerializer.CLASS_INT, list.Children.Count));
                }
                return item < list.Children.Count ? Entity(list.Children[item]) : Primitive(null);
            }
        }

        public string ModelTag(int modelId)
        {
            lock (this)
            {
                return models.FirstOrDefault(m => m.Id == modelId)?.Tag ?? throw new StandInException("Unknown_object");
            }
        }

        private StoreObject New(StoreObject parent, string className, string tag)
        {
            StoreObject created = new StoreObject { Id = ++lastId, ClassName = className ?? "VelteLix.ModelEntityImpl", Tag = tag, Parent = parent };
            created.ModelId = parent == null ? created.Id : parent.ModelId;
            objects[created.Id] = created;
            return created;
        }

        /// <summary>
        /// Where in its model the object was made: root, then the tags of what it was created in
        /// (the callers add the object's own tag).
        /// </summary>
        private static string Scope(StoreObject target)
        {
            StoreObject parent = target.Parent;
            if (parent == null)
            {
                return "root";
            }
            bool held = parent.Parent == null || parent.Parent.Lists.ContainsValue(parent);
            return held ? Scope(parent) : Scope(parent) + "." + parent.Tag;
        }

        /// <summary>
        /// True for a list of model objects (what an accessor such as study() returns).
        /// </summary>
        private static bool IsList(StoreObject target)
        {
            return target.ClassName.EndsWith("ListImpl");
        }

        /// <summary>
        /// Where the object's create, tags and size work: a list itself; an object with a
        /// feature() list (a study's steps, a sequence's features), that list.
        /// </summary>
        private StoreObject Items(StoreObject target)
        {
            return !IsList(target) && types.ReturnedClass(target.ClassName, "feature", 0) != null ? ListOf(target, "feature") : target;
        }

        private StoreObject FindModel(string tag)
        {
            return models.FirstOrDefault(m => m.Tag == tag);
        }

        private StoreObject Model(string tag)
        {
            return FindModel(tag) ?? throw new StandInException("No_model_with_tag " + tag);
        }

        private StoreObject Child(StoreObject parent, string tag)
        {
            return parent.Children.FirstOrDefault(c => c.Tag == tag) ?? throw new StandInException("No_object_with_tag " + tag);
        }

        private StoreObject Object(int modelId, int objectId)
        {
            if (!objects.TryGetValue(objectId, out StoreObject found) || found.ModelId != modelId || !models.Any(m => m.Id == modelId))
            {
                throw new StandInException("Unknown_object");
            }
            return found;
        }

        private static string Text(List<Value> args, int index)
        {
            if (index >= args.Count || args[index] == null || !(args[index].Data is string text))
            {
                throw new StandInException("String_argument_expected");
            }
            return text;
        }

        private JsonObject Entity(StoreObject entity)
        {
            return new JsonObject { ["ClassName"] = types.ServerClassName(entity.ClassName), ["ModelID"] = entity.ModelId, ["ObjectID"] = entity.Id };
        }

        private static JsonObject Primitive(Value value)
        {
            return new JsonObject { ["Value"] = Convert.ToBase64String(Values.Encode(value)) };
        }

        /// <summary>
        /// A saved model is its tree in JSON, each property in the value codec, with what the
        /// store keeps beside the properties (type, label, descriptions, table, creation arguments).
        /// </summary>
        private JsonObject Save(StoreObject entity)
        {
            JsonObject properties = new JsonObject();
            foreach (var property in entity.Properties)
            {
                properties[property.Key] = Convert.ToBase64String(Values.Encode(property.Value));
            }
            JsonObject lists = new JsonObject();
            foreach (var list in entity.Lists)
            {
                lists[list.Key] = Save(list.Value);
            }
            return new JsonObject
            {
                ["class"] = entity.ClassName,
                ["tag"] = entity.Tag,
                ["type"] = entity.Type,
                ["properties"] = properties,
                ["described"] = SaveDescribed(entity),
                ["lists"] = lists,
                ["children"] = new JsonArray(entity.Children.Select(c => (JsonNode)Save(c)).ToArray())
            };
        }

        private StoreObject Load(JsonObject saved, StoreObject parent, string className)
        {
            StoreObject entity = New(parent, className ?? (string)saved["class"], (string)saved["tag"]);
            entity.Type = (string)saved["type"];
            LoadDescribed(saved["described"].AsObject(), entity);
            foreach (var property in saved["properties"].AsObject())
            {
                entity.Properties[property.Key] = Values.Decode(Convert.FromBase64String((string)property.Value));
            }
            foreach (var list in saved["lists"].AsObject())
            {
                entity.Lists[list.Key] = Load(list.Value.AsObject(), entity, null);
            }
            foreach (JsonNode child in saved["children"].AsArray())
            {
                entity.Children.Add(Load(child.AsObject(), entity, null));
            }
            return entity;
        }
    }
}
