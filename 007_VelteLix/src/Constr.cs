    /*
     * Declares a Constr entity with features, an int global value and shape tags. Each value has a
     * getter and an overload taking a new value that returns Constr.
     */
    using System;

    namespace VelteLix {
      public interface Constr : ModelEntity, PrimitiveModelEntity {
        ConstrFeature create(String tag);
        ConstrFeatureList feature();
        ConstrFeature feature(String tag);
        int global();
        Constr global(int nglobal);
        String[] shape();
        Constr shape(String[] shtags);
      }
    }
