    /*
     * Mesh list with IListMove; create takes only a tag and returns MeshSequence.
     */
    using System;

    namespace VelteLix {
      public interface ComponentMeshList : MeshList, IListMove {
        new MeshSequence create(String tag);
      }
    }
