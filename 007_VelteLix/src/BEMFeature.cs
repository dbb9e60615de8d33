    /*
     * Redeclares selection(name) with new so it returns a LocalSelection.
     */
    using System;

    namespace VelteLix {
      public interface BEMFeature : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer {
        new LocalSelection selection(String name);
      }
    }
