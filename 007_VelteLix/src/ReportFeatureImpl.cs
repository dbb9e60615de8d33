/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Report feature proxy over ResultBaseFeatureImpl. Each member forwards to APIEngine.RunMethod
	/// using the same type-tagged argument layout as the other Impl classes.
	/// </summary>
	public class ReportFeatureImpl: ResultBaseFeatureImpl, ReportFeature
	{
		internal ReportFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public ReportFeature create(string tag, string type)
		{
			return (ReportFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
		}

		public ReportFeatureList feature()
		{
			return (ReportFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[]{});
		}

		/// <summary>
		/// Sends "feature" like the parameterless overload, but with one PLString-tagged tag, and
		/// casts to a single ReportFeature instead of a ReportFeatureList.
		/// </summary>
		public ReportFeature feature(string tag)
		{
			return (ReportFeature)VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public void run()
		{
			VelteLix.Engine.APIEngine.RunMethod(this, "run", new object[]{});
			return;
		}
	}
}
