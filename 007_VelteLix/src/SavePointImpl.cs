/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Save point proxy with only the members of the primitive entity base.
	/// </summary>
	public class SavePointImpl: PrimitiveModelEntityImpl, SavePoint
	{
		internal SavePointImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
