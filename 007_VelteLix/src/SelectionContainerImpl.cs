/*
 * Holds the identifiers of an engine object and compares by value: equal model ID, equal object ID
 * and the same location sequence mean equal objects.
 */
using VelteLix.Engine;
using System;
using System.Linq;

namespace VelteLix
{
    public class SelectionContainerImpl : SelectionContainer
    {
        public int ModelID { get; private set; }
        public int ObjectID { get; private set; }
        public int[] ObjectLocation { get; private set; }
        internal SelectionContainerImpl (int ModelID, int ObjectID, int[] ObjectLocation)
        {
            this.ModelID = ModelID;
            this.ObjectID = ObjectID;
            this.ObjectLocation = ObjectLocation;
        }
        public override bool Equals (object obj) => (obj is SelectionContainerImpl o) && (
            ModelID == o.ModelID && ObjectID == o.ObjectID && ObjectLocation.SequenceEqual (o.ObjectLocation));
        /// <summary>
        /// Leaves the location out, which stays consistent with Equals; ModelID 1 and ObjectID 5
        /// give 8191 ^ 5 = 8186.
        /// </summary>
        public override int GetHashCode () => 8191 * ModelID ^ ObjectID;
        public override string ToString () => (string)APIEngine.RunMethod (this, "toString");
    }
}
