    /*
     * List of Constr items; create takes a tag plus either shape tags or an int nglobal.
     */
    using System;

    namespace VelteLix {
      public interface ConstrList : ModelEntityList<Constr> {
        Constr create(String tag, String[] shtags);
        Constr create(String tag, int nglobal);
      }
    }
