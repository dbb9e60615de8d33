/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// List proxy whose base is typed over PropFeature, while create here returns ReportFeature.
	/// Calls go through APIEngine.RunMethod on this list.
	/// </summary>
	public class ReportFeatureListImpl: PropFeatureListImpl<PropFeature>, ReportFeatureList
	{
		internal ReportFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public ReportFeature create(string tag, string type)
		{
			return (ReportFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
		}

		public void move(string tag, int newPosition)
		{
			// The array is {PLString code, tag, PLInt code, newPosition}. newPosition is not
			// checked here, so any range rule belongs to the engine.
			VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition});
			return;
		}
	}
}
