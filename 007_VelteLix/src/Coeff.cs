    /*
     * Declares a Coeff entity with field and intRule string lists. Each list has a getter, a
     * whole-array overload and a position-indexed overload, and the two overloads return Coeff.
     */
    using System;

    namespace VelteLix {
      public interface Coeff : ModelEntity, PrimitiveModelEntity {
        CoeffFeature create(String tag);
        CoeffFeatureList feature();
        CoeffFeature feature(String tag);
        String[] field();
        Coeff field(String[] fields);
        Coeff field(int pos, String field);
        String[] intRule();
        Coeff intRule(String[] irlist);
        Coeff intRule(int pos, String irule);
      }
    }
