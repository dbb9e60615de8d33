    /*
     * Declares a collection of batch features addressed by string tags, with operations to create,
     * look up and remove entries and to report its size and tags.
     */
    using System;

    namespace VelteLix {
      public interface BatchList : ModelEntity, PrimitiveModelEntity {
        void clear();
        BatchFeature create(String tag, String type);
        BatchFeatureList feature();
        BatchFeature get(String tag);
        void remove(String tag);
        int size();
        String[] tags();
      }
    }
