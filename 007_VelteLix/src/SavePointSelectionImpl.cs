/*
 * Proxy for an engine object; the constructor only forwards model ID, object ID and location to
 * the base selection feature.
 */
using VelteLix.Engine;
namespace VelteLix
{
    public class SavePointSelectionImpl : SelectionFeatureImpl, SavePointSelection, SelectionFeature, Selection, AbstractSelection, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        internal SavePointSelectionImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
    }
}
