using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a meta class for lists of coordinate systems.
	/// </summary>
	public class CoordsysListImpl : PropFeatureListImpl<PropFeature>, CoordsysList
	{

		internal CoordsysListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		/// <summary>
		/// The argument order is tag, geometry, type; this is the reverse of the order used by
		/// CplListImpl create, where the type comes before the geometry.
		/// </summary>
		public Coordsys create(string tag, string geom, string type)
		{
			// The bridge result is cast to Coordsys, and this throws if the bridge returns another
			// entity type.
			return (Coordsys)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, geom, (int)VelteLix.Engine.APIConstants.PLString, type });
		}

      /// <summary>
      /// Move the Entity associated with tag tag to newPosition.
      /// </summary>
      public void move(string tag, int newPosition)
      {
         // The new position is sent as an int; the remote move decides the index base and the
         // range checking.
         VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition });
      }
	}

}
