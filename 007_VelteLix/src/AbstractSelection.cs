    using System;

    namespace VelteLix {
      /// <summary>
      /// Represents a geometry entity selection. This is an abstract interface that is subclassed from
      /// PrimitiveModelEntity. You do not interact with the objects through this interface directly.
      /// </summary>
      public interface AbstractSelection : ModelEntity, PrimitiveModelEntity {
        /// <summary>
        /// The dimension and entity arrays are integer indices computed by the server.
        /// </summary>
        int[] dimension();
        int[] entities(int dim);
        /// <summary>
        /// The overload with an object name restricts the entities to that object.
        /// </summary>
        int[] entities(String oname, int dim);
        String geom();
        int[] interiorEntities(int dim);
        bool isGeom();
        bool isGlobal();
        bool isInheriting();
        String[] objects();
      }
    }
