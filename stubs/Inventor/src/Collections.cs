// Stand-in for the Inventor API: its one-based collections.
using System.Collections;
using System.Collections.Generic;

namespace Inventor
{
    /// <summary>A list of the host's objects, counted from 1 as the host counts them.</summary>
    [System.Serializable]
    public class InventorCollection<T> : IEnumerable
    {
        internal readonly List<T> Items = new List<T>();

        public InventorCollection() { }

        internal InventorCollection(IEnumerable<T> items) { Items.AddRange(items); }

        public int Count { get { return Items.Count; } }

        public T this[int index] { get { return Items[index - 1]; } }

        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class Faces : InventorCollection<Face> { internal Faces(IEnumerable<Face> f) : base(f) { } }
    public class Edges : InventorCollection<Edge> { internal Edges(IEnumerable<Edge> e) : base(e) { } }
    public class Vertices : InventorCollection<Vertex> { internal Vertices(IEnumerable<Vertex> v) : base(v) { } }
    public class SurfaceBodies : InventorCollection<SurfaceBody> { internal SurfaceBodies(IEnumerable<SurfaceBody> b) : base(b) { } }
    public class PartFeatures : InventorCollection<PartFeature> { internal PartFeatures(IEnumerable<PartFeature> f) : base(f) { } }
    public class ComponentOccurrencesEnumerator : InventorCollection<ComponentOccurrence> { internal ComponentOccurrencesEnumerator(IEnumerable<ComponentOccurrence> o) : base(o) { } }
    public class OccurrencePatternElements : InventorCollection<OccurrencePatternElement> { internal OccurrencePatternElements(IEnumerable<OccurrencePatternElement> e) : base(e) { } }

    /// <summary>A collection of any objects, as BindKeyToObject returns for a key that names several.</summary>
    public class ObjectCollection : InventorCollection<object>
    {
        public void Add(object item) { Items.Add(item); }
    }

    /// <summary>The objects selected in a document.</summary>
    public class SelectSet : InventorCollection<object>
    {
        public void Select(object entity) { if (!Items.Contains(entity)) Items.Add(entity); }

        public void Clear() { Items.Clear(); }
    }

    /// <summary>Named values handed to events and commands; Name is read by index, Value by name.</summary>
    public class NameValueMap
    {
        private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        public int Count { get { return entries.Count; } }

        public void Add(string name, object value) { entries.Add(new KeyValuePair<string, object>(name, value)); }

        public NameIndex Name { get { return new NameIndex(this); } }

        public ValueIndex Value { get { return new ValueIndex(this); } }

        public struct NameIndex
        {
            private readonly NameValueMap map;
            internal NameIndex(NameValueMap map) { this.map = map; }
            public string this[int index] { get { return map.entries[index - 1].Key; } }
        }

        public struct ValueIndex
        {
            private readonly NameValueMap map;
            internal ValueIndex(NameValueMap map) { this.map = map; }
            /// <summary>
            /// Values are read only by name here; the host's NameValueMap.Value also accepts a
            /// one-based index.
            /// </summary>
            public object this[string name]
            {
                get
                {
                    foreach (var e in map.entries) if (e.Key == name) return e.Value;
                    throw new System.ArgumentException("No value named " + name);
                }
            }
        }
    }
}
