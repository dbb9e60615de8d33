    /*
     * Physics list with IListMove; create accepts default field names either as one string array
     * or as an array of arrays.
     */
    using System;
    using VelteLix.PhysicsPkg;

    namespace VelteLix {
      public interface ComponentPhysicsList : PhysicsList, IListMove {
        new Physics create(String tag, String physIntID, String[] defaultFieldNames);
        new Physics create(String tag, String physIntID, String[][] defaultFieldNames);
      }
    }
