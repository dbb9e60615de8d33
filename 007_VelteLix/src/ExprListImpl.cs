using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a meta class for lists of variables.
	/// </summary>
	public class ExprListImpl : GenericModelEntityListImpl<VelteLix.Expr>, ExprList
   {

      /// <summary>
      /// The element type is Expr, so the inherited create casts to Expr.
      /// </summary>
      internal ExprListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }


      /// <summary>
      /// Returns a newly created variable of the type given by str and for geometry given by the string geom. The geometry string is the tag of the geometry, and can, for instance have values "geom1", "geom2" etc.
      /// </summary>
      public Expr create(string tag, string geom)
      {
         // This overload sends a geometry tag alongside the tag.
         return (Expr)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, geom });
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
