    /*
     * Batch feature list that also implements IListMove; create is redeclared to return
     * BatchFeature.
     */
    using System;

    namespace VelteLix {
      public interface BatchFeatureList : PropFeatureList<PropFeature>, IListMove {
        new BatchFeature create(String tag, String oper);
      }
    }
