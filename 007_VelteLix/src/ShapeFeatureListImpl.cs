/*
 * List of shape features whose only own member, create, sends the tag and the second string, each
 * tagged PLString, to the engine and casts the reply to ShapeFeature.
 */
using VelteLix.Engine;
namespace VelteLix
{
    public class ShapeFeatureListImpl : PropFeatureListImpl<ShapeFeature>, ShapeFeatureList, PropFeatureList<ShapeFeature>, ModelEntityList<ShapeFeature>, ModelEntity, PrimitiveModelEntity, System.Collections.Generic.IEnumerable<ShapeFeature>, System.Collections.IEnumerable
    {
        internal ShapeFeatureListImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
        public ShapeFeature create (string tag, string sfname) => (ShapeFeature)APIEngine.RunMethod (this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, sfname);
    }
}
