/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Result feature proxy. Beyond create, feature and run, it reads render data through
	/// renderIndex and groupIndex, which every such call sends unchecked as PLInt values. It also
	/// reaches view, hide and light sub-objects by name.
	/// </summary>
	public class ResultFeatureImpl: ResultBaseFeatureImpl, ResultFeature
	{
		internal ResultFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public ResultFeature create(string tag, string type)
		{
			// Tag and type both go as PLString values. The result is cast to ResultFeature, so
			// another type throws InvalidCastException.
			return (ResultFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
		}

		public ResultFeatureList feature()
		{
			return (ResultFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[]{});
		}

		public ResultFeature feature(string tag)
		{
			// Same engine name as feature(); the one PLString-tagged tag and the single-object
			// cast are the only differences.
			return (ResultFeature)VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public string[] getAxisUnits()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getAxisUnits", new object[]{});
		}

		public int[][] getBoundaryElements(int renderIndex, int groupIndex)
		{
			// Two int arguments give the four-element array {PLInt code, renderIndex, PLInt code,
			// groupIndex}. The result must be a jagged int array or null.
			return (int[][])VelteLix.Engine.APIEngine.RunMethod(this, "getBoundaryElements", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex, (int)VelteLix.Engine.APIConstants.PLInt, groupIndex});
		}

		public float[] getData(int renderIndex, int groupIndex, string dataType)
		{
			// Three arguments give six elements: for (0, 1, "x") the array is {PLInt code, 0,
			// PLInt code, 1, PLString code, "x"}.
			return (float[])VelteLix.Engine.APIEngine.RunMethod(this, "getData", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex, (int)VelteLix.Engine.APIConstants.PLInt, groupIndex, (int)VelteLix.Engine.APIConstants.PLString, dataType});
		}

		public float[] getDataMinMax(int renderIndex, int groupIndex, string dataType)
		{
			// Sends the same six-element layout as getData under a different name, and likewise
			// casts the result to float[].
			return (float[])VelteLix.Engine.APIEngine.RunMethod(this, "getDataMinMax", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex, (int)VelteLix.Engine.APIConstants.PLInt, groupIndex, (int)VelteLix.Engine.APIConstants.PLString, dataType});
		}

		public string[] getDataTypes(int renderIndex)
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getDataTypes", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex});
		}

		public int[][] getElements(int renderIndex, int groupIndex)
		{
			return (int[][])VelteLix.Engine.APIEngine.RunMethod(this, "getElements", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex, (int)VelteLix.Engine.APIConstants.PLInt, groupIndex});
		}

		public int getGroups(int renderIndex)
		{
			// The result is unboxed to int. A null return throws NullReferenceException, and a
			// boxed non-int value throws InvalidCastException.
			return (int)VelteLix.Engine.APIEngine.RunMethod(this, "getGroups", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex});
		}

		public float[][] getNormals(int renderIndex, int groupIndex)
		{
			return (float[][])VelteLix.Engine.APIEngine.RunMethod(this, "getNormals", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex, (int)VelteLix.Engine.APIConstants.PLInt, groupIndex});
		}

		public ResultFeature getPlotGroup()
		{
			return (ResultFeature)VelteLix.Engine.APIEngine.RunMethod(this, "getPlotGroup", new object[]{});
		}

		public int getRenderGroups()
		{
			// No arguments are sent. The same unboxing rules as getGroups apply to the int result.
			return (int)VelteLix.Engine.APIEngine.RunMethod(this, "getRenderGroups", new object[]{});
		}

		public int getSDim()
		{
			return (int)VelteLix.Engine.APIEngine.RunMethod(this, "getSDim", new object[]{});
		}

		public int[] getVertexElements(int renderIndex, int groupIndex)
		{
			return (int[])VelteLix.Engine.APIEngine.RunMethod(this, "getVertexElements", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex, (int)VelteLix.Engine.APIConstants.PLInt, groupIndex});
		}

		public float[][] getVertices(int renderIndex, int groupIndex)
		{
			return (float[][])VelteLix.Engine.APIEngine.RunMethod(this, "getVertices", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, renderIndex, (int)VelteLix.Engine.APIConstants.PLInt, groupIndex});
		}

		public bool isPlotGroup()
		{
			// Unboxed to bool, so a null result throws NullReferenceException rather than reading
			// as false.
			return (bool)VelteLix.Engine.APIEngine.RunMethod(this, "isPlotGroup", new object[]{});
		}

		public ViewFeature prepareView(bool create)
		{
			// create is sent tagged PLBoolean. This is the only member of the class that uses that
			// code.
			return (ViewFeature)VelteLix.Engine.APIEngine.RunMethod(this, "prepareView", new object[]{(int)VelteLix.Engine.APIConstants.PLBoolean, create});
		}

		public void run()
		{
			VelteLix.Engine.APIEngine.RunMethod(this, "run", new object[]{});
			// Any value the engine returns is ignored.
			return;
		}

		public LocalSelection selection(string name)
		{
			return (LocalSelection)VelteLix.Engine.APIEngine.RunMethod(this, "selection", new object[]{(int)VelteLix.Engine.APIConstants.PLString, name});
		}

		public ViewFeature axis()
		{
			// Sends no arguments and casts the result to ViewFeature, the same as camera.
			return (ViewFeature)VelteLix.Engine.APIEngine.RunMethod(this, "axis", new object[]{});
		}

		public ViewFeature camera()
		{
			return (ViewFeature)VelteLix.Engine.APIEngine.RunMethod(this, "camera", new object[]{});
		}

		public HideGeomList hideEntities()
		{
			// The parameterless overload casts to HideGeomList, and the tagged overload below
			// casts to a single HideGeom. The same split holds for hideMesh, hideObjects and
			// light.
			return (HideGeomList)VelteLix.Engine.APIEngine.RunMethod(this, "hideEntities", new object[]{});
		}

		public HideGeom hideEntities(string tag)
		{
			return (HideGeom)VelteLix.Engine.APIEngine.RunMethod(this, "hideEntities", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public HideMeshList hideMesh()
		{
			return (HideMeshList)VelteLix.Engine.APIEngine.RunMethod(this, "hideMesh", new object[]{});
		}

		public HideMesh hideMesh(string tag)
		{
			return (HideMesh)VelteLix.Engine.APIEngine.RunMethod(this, "hideMesh", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public HideDrawList hideObjects()
		{
			return (HideDrawList)VelteLix.Engine.APIEngine.RunMethod(this, "hideObjects", new object[]{});
		}

		public HideDraw hideObjects(string tag)
		{
			return (HideDraw)VelteLix.Engine.APIEngine.RunMethod(this, "hideObjects", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public ViewFeatureList light()
		{
			return (ViewFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "light", new object[]{});
		}

		public ViewFeature light(string tag)
		{
			return (ViewFeature)VelteLix.Engine.APIEngine.RunMethod(this, "light", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}
	}
}
