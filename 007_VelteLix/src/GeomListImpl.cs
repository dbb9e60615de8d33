using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a meta class for lists of geometries represented by geometry sequences.
	/// </summary>
	public class GeomListImpl : ModelEntityListImpl<GeomSequence>, GeomList
	{

		/// <summary>
		/// Only the three identifiers are passed on to the base class.
		/// </summary>
		internal GeomListImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation)
		{
		}

		/// <summary>
		/// Creates a geometry sequence with the tag tag. The geometry dimension is sdim.
		/// </summary>
		public GeomSequence create (string tag, int sdim)
		{
			// Tag, type and file-name overloads are told apart by their argument types: (string,
			// int), (string, string, int) and (string, string, string).
			return (GeomSequence)VelteLix.Engine.APIEngine.RunMethod (this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, sdim });
		}

		/// <summary>
		/// Creates a geometry sequence with the tag geomTag. The geometry is an import of the geometry from the mesh, with the tag meshTag, in the file fileName.
		/// </summary>
		public GeomSequence create (string geomTag, string meshTag, string fileName)
		{
			// Three strings are sent in the order geometry tag, mesh tag, file name.
			return (GeomSequence)VelteLix.Engine.APIEngine.RunMethod (this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, geomTag, (int)VelteLix.Engine.APIConstants.PLString, meshTag, (int)VelteLix.Engine.APIConstants.PLString, fileName });
		}

		/// <summary>
		/// Creates a geometry sequence of a certain geometry type (such as IntervalAnalysis) with the tag tag with dimension sdim.
		/// </summary>
		public GeomSequence create (string tag, string type, int sdim)
		{
			// The type is sent between the tag and the dimension.
			return (GeomSequence)VelteLix.Engine.APIEngine.RunMethod (this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type, (int)VelteLix.Engine.APIConstants.PLInt, sdim });
		}

		/// <summary>
		/// Links the geometries geom onto the mesh mesh.
		/// </summary>
		public void link (string[] arg0, string arg1, string[] arg2)
		{
			// Two string vectors bracket one string; the vector and string tags must stay in this
			// order for the remote link to match.
			VelteLix.Engine.APIEngine.RunMethod (this, "link", new object[] { (int)VelteLix.Engine.APIConstants.PLStringVector, arg0, (int)VelteLix.Engine.APIConstants.PLString, arg1, (int)VelteLix.Engine.APIConstants.PLStringVector, arg2 });
		}

		/// <summary>
		/// Loads the geometry contained in the Rennetor multiphysics binary file filename. The names of the parts in the file to use for each part tag are listed in the array partTagsInFile. The tags of the resulting geometry parts are the elements in tags. The length of the arrays tags and partTagsInFile must be the same. 
		/// </summary>
		public void load (string[] tags, string filename, string[] partTagsInFile)
		{
			// The tags and partTagsInFile arrays are sent as given; no length check happens here,
			// so a length mismatch is reported only by the engine.
			VelteLix.Engine.APIEngine.RunMethod (this, "load", new object[] { (int)VelteLix.Engine.APIConstants.PLStringVector, tags, (int)VelteLix.Engine.APIConstants.PLString, filename, (int)VelteLix.Engine.APIConstants.PLStringVector, partTagsInFile });
		}

		/// <summary>
		/// Runs the geometry sequences.
		/// </summary>
		public void run ()
		{
			// Runs all geometry sequences in the list, not a single one.
			VelteLix.Engine.APIEngine.RunMethod (this, "run", new object[]{ });
		}

      /// <summary>
      /// Move the Entity associated with tag tag to newPosition.
      /// </summary>
      public void move(string tag, int newPosition)
      {
         // Same move call as the other lists.
         VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition });
      }
	}
}
