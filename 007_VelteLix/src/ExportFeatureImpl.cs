/*
 * Wraps one export object held by the engine. Each method passes its own name and arguments to
 * APIEngine.RunMethod and casts the result to the declared type, so no state is kept here beyond
 * what the base constructor receives.
 */
using VelteLix.Engine;

namespace VelteLix
{
		public class ExportFeatureImpl : ResultBaseFeatureImpl, ExportFeature
		{
			
			internal ExportFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public ExportFeature create(string tag, string oper)
			{
                // Each argument goes as a type code followed by its value. The pairs must stay in
                // this order for the engine to read them.
                return (ExportFeature)APIEngine.RunMethod(this,"create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper);
			}
			

			public ExportFeatureList feature()
			{
                return (ExportFeatureList)APIEngine.RunMethod(this, "feature");
			}
			

			public ExportFeature feature(string tag)
			{
                return (ExportFeature)APIEngine.RunMethod(this, "feature", (int)APIConstants.PLString, tag);
			}
			

			public void run()
			{
                APIEngine.RunMethod(this, "run");
			}
			

			public void showFrame()
			{
                APIEngine.RunMethod(this, "showFrame");
			}
			
		}
}
