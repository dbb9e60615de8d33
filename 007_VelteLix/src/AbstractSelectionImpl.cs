/*
 * Reads a selection held by the engine: its dimensions, the entity numbers it covers, the geometry
 * it belongs to and flags about it. Each call forwards to APIEngine.RunMethod and casts the reply
 * to an int array, string, string array or bool. Nothing is cached, so every call asks the engine
 * again.
 */
namespace VelteLix
{
  public class AbstractSelectionImpl : ModelEntityImpl, AbstractSelection 
  {
      internal AbstractSelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public int[] dimension()
      {
          return (int[])VelteLix.Engine.APIEngine.
              RunMethod(this, "dimension");
      }

      public int[] entities(int dim)
      {
          // dim is sent as a PLInt type code followed by its value. The entity numbers for that
          // dimension come back as an int array.
          return (int[])VelteLix.Engine.APIEngine.
              RunMethod(this, "entities", (int)VelteLix.Engine.APIConstants.PLInt, dim);
      }

      public int[] entities(string oname, int dim)
      {
          // The pairs go in the order given: the string code and oname first, then the int code
          // and dim. Swapping them would send the engine a different call shape.
          return (int[])VelteLix.Engine.APIEngine.
              RunMethod(this, "entities", (int)VelteLix.Engine.APIConstants.PLString, oname, (int)VelteLix.Engine.APIConstants.PLInt, dim);
      }

      public string geom()
      {
          return (string)VelteLix.Engine.APIEngine.
              RunMethod(this, "geom");
      }

      public int[] interiorEntities(int dim)
      {
          return (int[])VelteLix.Engine.APIEngine.
              RunMethod(this, "interiorEntities", (int)VelteLix.Engine.APIConstants.PLInt, dim);
      }

      public bool isGeom()
      {
          // Casting the reply to bool unboxes it, so a reply that is not a boolean fails here.
          return (bool)VelteLix.Engine.APIEngine.
              RunMethod(this, "isGeom");
      }

      public bool isGlobal()
      {
          return (bool)VelteLix.Engine.APIEngine.
              RunMethod(this, "isGlobal");
      }

      public bool isInheriting()
      {
          return (bool)VelteLix.Engine.APIEngine.
              RunMethod(this, "isInheriting");
      }

      public string[] objects()
      {
          return (string[])VelteLix.Engine.APIEngine.
              RunMethod(this, "objects");
      }
  }
}
