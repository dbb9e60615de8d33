/*
 * View feature with no members of its own; its constructor only forwards model ID, object ID and
 * location to the base.
 */
using VelteLix.Engine;
namespace VelteLix
{
    public class ViewFeatureImpl : PropFeatureImpl, ViewFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        internal ViewFeatureImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
    }
}
