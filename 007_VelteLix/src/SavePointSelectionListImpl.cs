/*
 * Adds no members; it inherits all behaviour from the base selection list and only forwards model
 * ID, object ID and location through its constructor.
 */
using VelteLix.Engine;
namespace VelteLix
{
    public class SavePointSelectionListImpl : SelectionListImpl, SavePointSelectionList, SelectionList, PropFeatureList<SelectionFeature>, ModelEntityList<SelectionFeature>, ModelEntity, PrimitiveModelEntity, System.Collections.Generic.IEnumerable<SelectionFeature>, System.Collections.IEnumerable, SelectionContainer, IListMove
    {
        internal SavePointSelectionListImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
    }
}
