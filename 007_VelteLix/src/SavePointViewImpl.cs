/*
 * View proxy with no members of its own; the constructor forwards model ID, object ID and location
 * to the base view.
 */
using VelteLix.Engine;
namespace VelteLix
{
    public class SavePointViewImpl : ViewImpl, SavePointView, View, ViewFeature, ViewBase, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        internal SavePointViewImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
    }
}
