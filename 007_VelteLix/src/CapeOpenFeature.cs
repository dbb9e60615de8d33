    /*
     * Combines FunctionFeature and PropFeature. create and both feature overloads are redeclared
     * with new to return CapeOpen types, and storePersistenceData returns a CapeOpenFeature.
     */
    using System;

    namespace VelteLix {
      public interface CapeOpenFeature : FunctionFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer {
        new CapeOpenFeature create(String tag, String oper);
        new CapeOpenFeatureList feature();
        new CapeOpenFeature feature(String tag);
        CapeOpenFeature storePersistenceData();
      }
    }
