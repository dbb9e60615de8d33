    /*
     * Redeclares create with new so it is typed to return BEMFeature.
     */
    using System;

    namespace VelteLix {
      public interface BEMFeatureList : PropFeatureList<PropFeature> {
        new BEMFeature create(String tag, String type);
      }
    }
