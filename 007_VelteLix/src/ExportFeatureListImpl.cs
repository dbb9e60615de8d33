/*
 * Exposes a list of export features held by the engine. The create overloads differ only in how
 * many PLString arguments they send, while run and move act on the list as a whole.
 */
using VelteLix.Engine;

namespace VelteLix
{
		public class ExportFeatureListImpl : PropFeatureListImpl<PropFeature>, ExportFeatureList
		{
			
			internal ExportFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public ExportFeature create(string tag, string oper)
			{
                return (ExportFeature)APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper);
			}
			

			public ExportFeature create(string tag, string plotGroupTag, string exportType)
			{
                // The engine can tell the create overloads apart only by the count of
                // PLString-tagged arguments (two, three or four), so argument order must match the
                // order it expects.
                return (ExportFeature)APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, plotGroupTag, (int)APIConstants.PLString, exportType);
			}
			

			public ExportFeature create(string tag, string plotGroupTag, string plotName, string exportType)
			{
                return (ExportFeature)APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, plotGroupTag, (int)APIConstants.PLString, plotName, (int)APIConstants.PLString, exportType);
			}
			

			public void run()
			{
                APIEngine.RunMethod(this, "run");
			}
			

			public void move(string tag, int newPosition)
			{
                // Mixed types: the tag is tagged PLString and the position PLInt. Each code must
                // sit directly before its own value.
                APIEngine.RunMethod(this, "move", (int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition);
			}
			
		}
}
