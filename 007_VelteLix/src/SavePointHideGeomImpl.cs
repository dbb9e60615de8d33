/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Adds nothing to the hide geometry base beyond the interface it reports.
	/// </summary>
	public class SavePointHideGeomImpl: HideGeomImpl, SavePointHideGeom
	{
		internal SavePointHideGeomImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
