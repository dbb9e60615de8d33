    /*
     * Cpl list that also implements PropFeatureList and IListMove; create is redeclared with new.
     */
    using System;

    namespace VelteLix {
      public interface ComponentCplList : CplList, PropFeatureList<PropFeature>, IListMove {
        new Cpl create(String tag, String type);
      }
    }
