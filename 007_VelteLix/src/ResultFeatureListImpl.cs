/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// List proxy typed over PropFeature whose create returns ResultFeature. Its members forward to
	/// APIEngine.RunMethod on this list.
	/// </summary>
	public class ResultFeatureListImpl: PropFeatureListImpl<PropFeature>, ResultFeatureList
	{
		internal ResultFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public ResultFeature create(string tag, string type)
		{
			return (ResultFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
		}

		public void move(string tag, int newPosition)
		{
			// Builds {PLString code, tag, PLInt code, newPosition}; no bound on newPosition is
			// applied here.
			VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition});
			return;
		}
	}
}
