/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Adds nothing to the parameter base; the class exists so the engine's reply can be cast to
	/// ResultParam.
	/// </summary>
	public class ResultParamImpl: ParamBaseImpl, ResultParam
	{
		internal ResultParamImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
