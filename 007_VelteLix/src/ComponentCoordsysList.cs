    /*
     * Coordsys list that also implements PropFeatureList and IListMove; create is redeclared with
     * new.
     */
    using System;

    namespace VelteLix {
      public interface ComponentCoordsysList : CoordsysList, PropFeatureList<PropFeature>, IListMove {
        new Coordsys create(String tag, String type);
      }
    }
