/*
 * Exposes engine-side mesh statistics as MeshStatistics, forwarding each query by name to
 * APIEngine.RunMethod. Most queries come in pairs: one form sends no arguments, and the other
 * sends a type string tagged PLString. Numeric results are unboxed to int or double, so a null
 * result throws NullReferenceException. String and array results are cast, which lets null
 * through. setQualityMeasure sends the measure name and returns the object cast to MeshStatistics.
 */
using System;
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshStatisticsImpl : SelectionEntityImpl, MeshStatistics
	{
	
		/// <summary>
		/// Internal; the identifiers go unchanged to SelectionEntityImpl.
		/// </summary>
		internal MeshStatisticsImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
		
		public int getMaxDimension(string type)
		{
			// Unlike the other type queries here, this one has no argument-free overload, and it
			// returns an int.
			return (int)APIEngine.RunMethod(this, "getMaxDimension", new object[] {(int)APIConstants.PLString, type});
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
			// For size 10 the array is {PLInt tag, 10}; the engine's int[] result is returned as
			// is.
			return (int[])APIEngine.RunMethod(this, "getQualityDistr", new object[] {(int)APIConstants.PLInt, size});
		}
		
		public int[] getQualityDistr(string type, int size)
		{
			// The type string comes before the size, each preceded by its tag.
			return (int[])APIEngine.RunMethod(this, "getQualityDistr", new object[] {(int)APIConstants.PLString, type, (int)APIConstants.PLInt, size});
		}
		
		public String getQualityMeasure()
		{
			return (String)APIEngine.RunMethod(this, "getQualityMeasure");
		}
		
		public String[] getTypeDescriptions()
		{
			return (String[])APIEngine.RunMethod(this, "getTypeDescriptions");
		}
		
		public String[] getTypes()
		{
			return (String[])APIEngine.RunMethod(this, "getTypes");
		}
		
		public double getVolume()
		{
			return (double)APIEngine.RunMethod(this, "getVolume");
		}
		
		public double getVolume(string type)
		{
			return (double)APIEngine.RunMethod(this, "getVolume", new object[] {(int)APIConstants.PLString, type});
		}
		
		public bool isComplete()
		{
			return (bool)APIEngine.RunMethod(this, "isComplete");
		}
		
		public bool isEmpty()
		{
			return (bool)APIEngine.RunMethod(this, "isEmpty");
		}
		
		public MeshStatistics setQualityMeasure(string measure)
		{
			// The measure is sent tagged PLString; the result is cast to MeshStatistics so further
			// queries can be called on it.
			return (MeshStatistics)APIEngine.RunMethod(this, "setQualityMeasure", new object[] {(int)APIConstants.PLString, measure});
		}
	}
}
