/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Save-point data proxy. Its only members reach geometry entries, as a list or by tag, through
	/// APIEngine.RunMethod.
	/// </summary>
	public class SavePointDataImpl: ModelEntityImpl, SavePointData
	{
		internal SavePointDataImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public SavePointGeomList geom()
		{
			return (SavePointGeomList)VelteLix.Engine.APIEngine.RunMethod(this, "geom", new object[]{});
		}

		public SavePointGeom geom(string tag)
		{
			// Sends "geom" with one PLString tag and casts to SavePointGeom, not the list type.
			return (SavePointGeom)VelteLix.Engine.APIEngine.RunMethod(this, "geom", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}
	}
}
