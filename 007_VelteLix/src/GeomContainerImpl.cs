/*
 * Wraps a container object; all behaviour comes from inherited geometry-info calls.
 */
namespace VelteLix {
public class GeomContainerImpl : GeomInfoImpl, GeomContainer
{
   internal GeomContainerImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }}
}
