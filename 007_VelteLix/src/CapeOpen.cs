    /*
     * Declares an entry point that creates CapeOpen features and looks them up, either as a list
     * or by tag.
     */
    using System;

    namespace VelteLix {
      public interface CapeOpen : ModelEntity, PrimitiveModelEntity {
        CapeOpenFeature create(String tag, String oper);
        CapeOpenFeatureList feature();
        CapeOpenFeature feature(String tag);
      }
    }
