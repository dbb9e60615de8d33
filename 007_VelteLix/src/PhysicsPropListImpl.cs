    /*
     * Gives PhysicsProp lists the shared list behavior of ModelEntityListImpl. The internal (int,
     * int, int[]) constructor lets getReturnValue create instances by reflection.
     */
    using VelteLix.Engine;

    namespace VelteLix {
      namespace PhysicsPkg {
        /// <summary>
        /// Implementation of the <see cref="PhysicsPropList"/> interface.
        /// </summary>
        public class PhysicsPropListImpl : ModelEntityListImpl<PhysicsProp>, PhysicsPropList {
          internal PhysicsPropListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
        }
      }
    }
