    /*
     * Merges the function and property feature lists with IListMove; create is redeclared to
     * return CapeOpenFeature.
     */
    using System;

    namespace VelteLix {
      public interface CapeOpenFeatureList : FunctionFeatureList, PropFeatureList<PropFeature>, IListMove {
        new CapeOpenFeature create(String tag, String oper);
      }
    }
