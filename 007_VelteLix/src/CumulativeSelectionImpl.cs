// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using VelteLix.Engine;

namespace VelteLix {
  public class CumulativeSelectionImpl : GeomObjectSelectionFeatureImpl, CumulativeSelection {
    internal CumulativeSelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }

  }
}
