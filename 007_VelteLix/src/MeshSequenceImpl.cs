/*
 * Wraps an engine-side mesh sequence as MeshSequence, with every member forwarding to
 * APIEngine.RunMethod by method name and casting the returned object. Arguments travel as an
 * object array in which an int tag from APIConstants precedes each value, in parameter order.
 * Several names are overloaded so that the bare call and the call with an argument return
 * different types. The types involved include double, String, MeshSequence and wrappers such as
 * MeshExport. The element, vertex and quality calls use the same argument layouts as MeshDataImpl
 * and MeshStatisticsImpl.
 */
using System;
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshSequenceImpl : ModelEntityImpl, MeshSequence
	{
	
		/// <summary>
		/// Internal constructor; the model ID, object ID and location array pass unchanged to
		/// ModelEntityImpl.
		/// </summary>
		internal MeshSequenceImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
		
		public double autoMeshSize()
		{
			// Unboxing to double throws NullReferenceException if the engine returns null, and
			// InvalidCastException if it returns a boxed value of another type such as float.
			return (double)APIEngine.RunMethod(this, "autoMeshSize");
		}
		
		public MeshSequence autoMeshSize(double size)
		{
			// The size is tagged PLDouble; the result is cast to MeshSequence rather than read as
			// a number.
			return (MeshSequence)APIEngine.RunMethod(this, "autoMeshSize", new object[] {(int)APIConstants.PLDouble, size});
		}
		
		public void automatic(bool automatic)
		{
			// Booleans are tagged PLBoolean; nothing is returned, so any engine result is
			// discarded.
			APIEngine.RunMethod(this, "automatic", new object[] {(int)APIConstants.PLBoolean, automatic});
		}
		
		public void clearMesh()
		{
			APIEngine.RunMethod(this, "clearMesh");
		}
		
		public MeshFeature create(string tag, string oper)
		{
			// Both strings are tagged PLString, tag first and operation second, the same layout as
			// MeshFeatureImpl.create and MeshFeatureListImpl.create.
			return (MeshFeature)APIEngine.RunMethod(this, "create", new object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper});
		}
		
		public String current()
		{
			return (String)APIEngine.RunMethod(this, "current");
		}
		
		public MeshSequence current(string fname)
		{
			return (MeshSequence)APIEngine.RunMethod(this, "current", new object[] {(int)APIConstants.PLString, fname});
		}
		
		public MeshData data()
		{
			return (MeshData)APIEngine.RunMethod(this, "data");
		}
		
		public MeshExport export()
		{
			// The no-argument export returns a MeshExport wrapper, while the overload below with a
			// filename returns a String.
			return (MeshExport)APIEngine.RunMethod(this, "export");
		}
		
		public String export(string filename)
		{
			return (String)APIEngine.RunMethod(this, "export", new object[] {(int)APIConstants.PLString, filename});
		}
		
		public MeshFeatureList feature()
		{
			return (MeshFeatureList)APIEngine.RunMethod(this, "feature");
		}
		
		public MeshFeature feature(string fname)
		{
			return (MeshFeature)APIEngine.RunMethod(this, "feature", new object[] {(int)APIConstants.PLString, fname});
		}
		
		public String geom()
		{
			return (String)APIEngine.RunMethod(this, "geom");
		}
		
		public int[][] getElem(string type)
		{
			return (int[][])APIEngine.RunMethod(this, "getElem", new object[] {(int)APIConstants.PLString, type});
		}
		
		public int[][] getElem(string type, int position, int number)
		{
			// For position 0 and number 3 the array is {PLString tag, type, PLInt tag, 0, PLInt
			// tag, 3}.
			return (int[][])APIEngine.RunMethod(this, "getElem", new object[] {(int)APIConstants.PLString, type, (int)APIConstants.PLInt, position, (int)APIConstants.PLInt, number});
		}
		
		public int[] getElemEntity(string type)
		{
			return (int[])APIEngine.RunMethod(this, "getElemEntity", new object[] {(int)APIConstants.PLString, type});
		}
		
		public int[] getElemEntity(string type, int position, int number)
		{
			return (int[])APIEngine.RunMethod(this, "getElemEntity", new object[] {(int)APIConstants.PLString, type, (int)APIConstants.PLInt, position, (int)APIConstants.PLInt, number});
		}
		
		public int[] getGeomEntities(string type)
		{
			// The result is cast to int[]; a result of another array type fails the cast with
			// InvalidCastException.
			return (int[])APIEngine.RunMethod(this, "getGeomEntities", new object[] {(int)APIConstants.PLString, type});
		}
		
		public double getMaxGrowthRate()
		{
			return (double)APIEngine.RunMethod(this, "getMaxGrowthRate");
		}
		
		public double getMaxVolume()
		{
			return (double)APIEngine.RunMethod(this, "getMaxVolume");
		}
		
		public double getMaxVolume(string type)
		{
			return (double)APIEngine.RunMethod(this, "getMaxVolume", new object[] {(int)APIConstants.PLString, type});
		}
		
		public double getMeanGrowthRate()
		{
			return (double)APIEngine.RunMethod(this, "getMeanGrowthRate");
		}
		
		public double getMeanQuality()
		{
			return (double)APIEngine.RunMethod(this, "getMeanQuality");
		}
		
		public double getMeanQuality(string type)
		{
			return (double)APIEngine.RunMethod(this, "getMeanQuality", new object[] {(int)APIConstants.PLString, type});
		}
		
		public double getMinQuality()
		{
			return (double)APIEngine.RunMethod(this, "getMinQuality");
		}
		
		public double getMinQuality(string type)
		{
			return (double)APIEngine.RunMethod(this, "getMinQuality", new object[] {(int)APIConstants.PLString, type});
		}
		
		public double getMinVolume()
		{
			return (double)APIEngine.RunMethod(this, "getMinVolume");
		}
		
		public double getMinVolume(string type)
		{
			return (double)APIEngine.RunMethod(this, "getMinVolume", new object[] {(int)APIConstants.PLString, type});
		}
		
		public int getNumElem()
		{
			return (int)APIEngine.RunMethod(this, "getNumElem");
		}
		
		public int getNumElem(string type)
		{
			return (int)APIEngine.RunMethod(this, "getNumElem", new object[] {(int)APIConstants.PLString, type});
		}
		
		public int getNumVertex()
		{
			return (int)APIEngine.RunMethod(this, "getNumVertex");
		}
		
		public int[] getQualityDistr(int size)
		{
			// Only the size is sent, tagged PLInt; the returned int[] is handed back as the engine
			// gives it.
			return (int[])APIEngine.RunMethod(this, "getQualityDistr", new object[] {(int)APIConstants.PLInt, size});
		}
		
		public int[] getQualityDistr(string type, int size)
		{
			// Adding a type puts a PLString entry before the size, giving four array entries.
			return (int[])APIEngine.RunMethod(this, "getQualityDistr", new object[] {(int)APIConstants.PLString, type, (int)APIConstants.PLInt, size});
		}
		
		public int getSDim()
		{
			return (int)APIEngine.RunMethod(this, "getSDim");
		}
		
		public String[] getTypes()
		{
			return (String[])APIEngine.RunMethod(this, "getTypes");
		}
		
		public double[][] getVertex()
		{
			return (double[][])APIEngine.RunMethod(this, "getVertex");
		}
		
		public double[][] getVertex(int position, int number)
		{
			// The two ints are tagged PLInt in order, position then number, so swapping the
			// arguments changes the request.
			return (double[][])APIEngine.RunMethod(this, "getVertex", new object[] {(int)APIConstants.PLInt, position, (int)APIConstants.PLInt, number});
		}
		
		public double getVolume()
		{
			return (double)APIEngine.RunMethod(this, "getVolume");
		}
		
		public double getVolume(string type)
		{
			return (double)APIEngine.RunMethod(this, "getVolume", new object[] {(int)APIConstants.PLString, type});
		}
		
		public bool hasProblems()
		{
			return (bool)APIEngine.RunMethod(this, "hasProblems");
		}
		
		public bool hasSecondOrderElements()
		{
			return (bool)APIEngine.RunMethod(this, "hasSecondOrderElements");
		}
		
		public GeomInfo info()
		{
			// info and infoCurrent both cast to GeomInfo; in this code they differ only in the
			// method name sent.
			return (GeomInfo)APIEngine.RunMethod(this, "info");
		}
		
		public GeomInfo infoCurrent()
		{
			return (GeomInfo)APIEngine.RunMethod(this, "infoCurrent");
		}
		
		public bool isAutomatic()
		{
			return (bool)APIEngine.RunMethod(this, "isAutomatic");
		}
		
		public bool isComplete()
		{
			return (bool)APIEngine.RunMethod(this, "isComplete");
		}
		
		public bool isEmpty()
		{
			return (bool)APIEngine.RunMethod(this, "isEmpty");
		}
		
		public String[] problems()
		{
			return (String[])APIEngine.RunMethod(this, "problems");
		}
		
		public void run()
		{
			// run, run(fname) and runCurrent send distinct method names; the overload passes the
			// feature name tagged PLString.
			APIEngine.RunMethod(this, "run");
		}
		
		public void run(string fname)
		{
			APIEngine.RunMethod(this, "run", new object[] {(int)APIConstants.PLString, fname});
		}
		
		public void runCurrent()
		{
			APIEngine.RunMethod(this, "runCurrent");
		}
		
		public MeshStatistics stat()
		{
			// Returns the engine's statistics object typed as MeshStatistics, whose methods repeat
			// several of the queries above.
			return (MeshStatistics)APIEngine.RunMethod(this, "stat");
		}
	}
}
