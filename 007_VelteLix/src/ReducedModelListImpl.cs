/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	public class ReducedModelListImpl: GenericModelEntityListImpl<ReducedModel>, ReducedModelList
	{
		internal ReducedModelListImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		/// <summary>
		/// Sends tag then file, each tagged PLString, under "create". A non-null result that is not
		/// a ReducedModel makes the cast throw InvalidCastException.
		/// </summary>
		public ReducedModel create(string tag, string file)
		{
			return (ReducedModel)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, file});
		}
	}
}
