/*
 * Geometry-info wrapper that adds no members to those it inherits.
 */
namespace VelteLix {
public class GeomInfoBaseImpl : GeomInfoImpl, GeomInfoBase
{
   internal GeomInfoBaseImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }
}
}
