/*
 * List proxy for views that adds nothing to the base view list; its constructor only passes model
 * ID, object ID and location upward.
 */
using VelteLix.Engine;
namespace VelteLix
{
    public class SavePointViewListImpl : ViewListImpl, SavePointViewList, ViewList, ModelEntityList<View>, ModelEntity, PrimitiveModelEntity, System.Collections.Generic.IEnumerable<View>, System.Collections.IEnumerable, IListMove
    {
        internal SavePointViewListImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
    }
}
