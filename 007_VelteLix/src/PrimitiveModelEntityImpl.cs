/*
 * Stands for a server-side model entity on the client, identified by model ID, object ID and an
 * optional location array. getContainer, getDisplayString and ToString are forwarded to the server
 * through APIEngine.RunMethod and cast to their result types. Equality and hashing are computed
 * locally from the identifying fields.
 */
using System;
using System.Linq;

namespace VelteLix
{
    public class PrimitiveModelEntityImpl : PrimitiveModelEntity
    {
        public int ModelID { get; private set; }
        public int ObjectID { get; private set; }
        public int[] ObjectLocation { get; private set; }

        internal PrimitiveModelEntityImpl(int ModelID, int ObjectID, int[] ObjectLocation)
        {
            this.ModelID = ModelID;
            this.ObjectID = ObjectID;
            this.ObjectLocation = ObjectLocation;
        }

        public PrimitiveModelEntity getContainer()
        {
            return (PrimitiveModelEntity) Engine.APIEngine.RunMethod(this, "getContainer");
        }

        public String getDisplayString()
        {
            return (String) Engine.APIEngine.RunMethod(this, "getDisplayString");
        }
        
        public override bool Equals(object obj)
        {
            PrimitiveModelEntityImpl other = obj as PrimitiveModelEntityImpl;
            // Entities are equal when both IDs match and the locations are the same reference
            // (both null counts) or equal element by element.
            return other != null &&
                ModelID == other.ModelID &&
                ObjectID == other.ObjectID &&
                (ObjectLocation == other.ObjectLocation ||
                 (ObjectLocation != null && other.ObjectLocation != null &&
                  ObjectLocation.SequenceEqual(other.ObjectLocation)));
        }

        public override int GetHashCode()
        {
            // Leaving out the location keeps this consistent with Equals, since equal entities
            // share both IDs; * binds before ^, so ModelID 1 and ObjectID 2 give 8191 ^ 2 = 8189.
            return 8191 * ModelID ^ ObjectID;
        }

        public override string ToString()
        {
            return (String)Engine.APIEngine.RunMethod(this, "toString");
        }
    }
}
