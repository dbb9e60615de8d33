    /*
     * List of Coeff items; create takes a tag plus either one field or an array of fields.
     */
    using System;

    namespace VelteLix {
      public interface CoeffList : ModelEntityList<Coeff> {
        Coeff create(String tag, String field);
        Coeff create(String tag, String[] fields);
      }
    }
