    /*
     * Pair list with IListMove; it adds a create overload that also takes an int dim.
     */
    using System;

    namespace VelteLix {
      public interface ComponentPairList : PairList, IListMove {
        new Pair create(String tag, String type);
        Pair create(String tag, String type, int dim);
      }
    }
