    /*
     * Declares a batch feature with study attach and detach, run and continueRun, and nested batch
     * features. study comes as a String getter and a tag overload, and create is redeclared to
     * return BatchFeature.
     */
    using System;

    namespace VelteLix {
      public interface BatchFeature : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer {
        void attach(String study);
        void continueRun();
        new BatchFeature create(String tag, String oper);
        void detach();
        BatchFeatureList feature();
        BatchFeature feature(String tag);
        void getInitialValue();
        bool isAttached();
        void run();
        String study();
        void study(String tag);
      }
    }
