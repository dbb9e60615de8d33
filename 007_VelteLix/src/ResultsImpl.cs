/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Proxy for the results container. It creates, gets, duplicates, removes, moves and lists
	/// result features by tag, and hands out dataset, export, numerical, report and table lists or
	/// single members. All of this goes through APIEngine.RunMethod with type-tagged arguments.
	/// </summary>
	public class ResultsImpl: ModelEntityImpl, Results
	{
		internal ResultsImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public void clear()
		{
			// Sends "clear" with no arguments and discards the return value.
			VelteLix.Engine.APIEngine.RunMethod(this, "clear", new object[]{});
			return;
		}

		public ResultFeature create(string tag, string type)
		{
			// This overload and the next both send "create" with a PLString tag. The second type
			// code, PLString for type here and PLInt for dimension below, is the only thing that
			// sets the calls apart.
			return (ResultFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
		}

		public ResultFeature create(string tag, int dimension)
		{
			return (ResultFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, dimension});
		}

		public DatasetFeatureList dataset()
		{
			return (DatasetFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "dataset", new object[]{});
		}

		public DatasetFeature dataset(string tag)
		{
			return (DatasetFeature)VelteLix.Engine.APIEngine.RunMethod(this, "dataset", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public ResultFeature duplicate(string newTag, string tag)
		{
			// newTag comes first in the array, then tag, matching the parameter order. Swapping
			// them here would change what the engine receives.
			return (ResultFeature)VelteLix.Engine.APIEngine.RunMethod(this, "duplicate", new object[]{(int)VelteLix.Engine.APIConstants.PLString, newTag, (int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public ExportFeatureList export()
		{
			return (ExportFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "export", new object[]{});
		}

		public ExportFeature export(string tag)
		{
			return (ExportFeature)VelteLix.Engine.APIEngine.RunMethod(this, "export", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public ResultFeature get(string tag)
		{
			// The result is cast to ResultFeature; a null result passes through the cast
			// unchanged.
			return (ResultFeature)VelteLix.Engine.APIEngine.RunMethod(this, "get", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public NumericalFeatureList numerical()
		{
			return (NumericalFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "numerical", new object[]{});
		}

		public NumericalFeature numerical(string tag)
		{
			return (NumericalFeature)VelteLix.Engine.APIEngine.RunMethod(this, "numerical", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public ResultParam param()
		{
			// Sends no arguments; the result is cast to the single ResultParam, for which there is
			// no list overload.
			return (ResultParam)VelteLix.Engine.APIEngine.RunMethod(this, "param", new object[]{});
		}

		public void remove(string tag)
		{
			VelteLix.Engine.APIEngine.RunMethod(this, "remove", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
			return;
		}

		public ReportFeatureList report()
		{
			return (ReportFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "report", new object[]{});
		}

		public ReportFeature report(string tag)
		{
			return (ReportFeature)VelteLix.Engine.APIEngine.RunMethod(this, "report", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public int size()
		{
			// Unboxed to int, so a null result throws NullReferenceException.
			return (int)VelteLix.Engine.APIEngine.RunMethod(this, "size", new object[]{});
		}

		public TableFeatureList table()
		{
			return (TableFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "table", new object[]{});
		}

		public TableFeature table(string tag)
		{
			return (TableFeature)VelteLix.Engine.APIEngine.RunMethod(this, "table", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public string[] tags()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "tags", new object[]{});
		}

		public string uniquetag(string tag)
		{
			// The tag goes as PLString and the result is cast to a single string.
			return (string)VelteLix.Engine.APIEngine.RunMethod(this, "uniquetag", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public void move(string tag, int newPosition)
		{
			// Builds {PLString code, tag, PLInt code, newPosition}, the same layout as the list
			// classes' move.
			VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition});
			return;
		}
	}
}
