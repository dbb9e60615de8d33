using VelteLix.Engine;

namespace VelteLix
{
   /// <summary>
   /// Represents a meta class for lists of coupling features.
   /// </summary>
   public class CplListImpl : PropFeatureListImpl<PropFeature>, CplList
   {

      /// <summary>
      /// Only the three identifiers are passed on to the base class.
      /// </summary>
      internal CplListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
         : base(ModelID, ObjectID, ObjectLocation)
      {
      }


      /// <summary>
      /// Returns a newly created coupling feature of the type given by str. The types are the sub nodes of each main node in the coupling feature tree.
      /// </summary>
      public Cpl create(string tag, string type)
      {
         // Without a geometry, only the tag and type are sent.
         return (Cpl)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type });
      }

      /// <summary>
      /// Returns a newly created coupling feature of the type given by str and for geometry given by the string geom. The geometry string is the tag of the geometry, and can, for instance have values "geom1", "geom2" etc.
      /// </summary>
      public Cpl create(string tag, string type, string geom)
      {
         // Argument order is tag, type, geometry; mixing this up with the coordinate system order
         // sends the geometry tag where the type is expected.
         return (Cpl)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type, (int)VelteLix.Engine.APIConstants.PLString, geom });
      }

      /// <summary>
      /// Move the Entity associated with tag tag to newPosition.
      /// </summary>
      public void move(string tag, int newPosition)
      {
         VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition });
      }

   }

}
