/*
 * Exposes an engine-side mesh data object as MeshData by forwarding each call to
 * APIEngine.RunMethod. Each call passes the method name as a string and an argument array in which
 * an int type tag from APIConstants precedes each value. Getters cast the returned object to the
 * expected array or int. Setters cast it to MeshData, so further calls can be made on the result.
 * Overloads taking a position and a number append two PLInt-tagged entries after the type.
 */
using System;
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshDataImpl : PropFeatureImpl, MeshData
	{
	
		/// <summary>
		/// Internal, so only code in this assembly creates it; the three identifiers pass unchanged
		/// to PropFeatureImpl.
		/// </summary>
		internal MeshDataImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
		
		public void clearData()
		{
			APIEngine.RunMethod(this, "clearData");
		}
		
		public void createMesh()
		{
			APIEngine.RunMethod(this, "createMesh");
		}
		
		public int[][] getElem(string type)
		{
			// If the engine returns something other than int[][], the cast throws
			// InvalidCastException; a null result passes through as null.
			return (int[][])APIEngine.RunMethod(this, "getElem", new object[] {(int)APIConstants.PLString, type});
		}
		
		public int[][] getElem(string type, int position, int number)
		{
			// For getElem(t, 5, 10) the array is {PLString tag, t, PLInt tag, 5, PLInt tag, 10},
			// six entries with each tag before its value.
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
		
		public int getNumElem(string type)
		{
			// Unboxing to int throws NullReferenceException if the engine returns null, unlike the
			// array getters, which pass null through.
			return (int)APIEngine.RunMethod(this, "getNumElem", new object[] {(int)APIConstants.PLString, type});
		}
		
		public int getNumVertex()
		{
			return (int)APIEngine.RunMethod(this, "getNumVertex");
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
			return (double[][])APIEngine.RunMethod(this, "getVertex", new object[] {(int)APIConstants.PLInt, position, (int)APIConstants.PLInt, number});
		}
		
		public MeshData setElem(string type, int[][] elem)
		{
			return (MeshData)APIEngine.RunMethod(this, "setElem", new object[] {(int)APIConstants.PLString, type, (int)APIConstants.PLIntMatrix, elem});
		}
		
		public MeshData setElem(string type, int position, int[][] elem)
		{
			// The position sits between the type and the matrix, so the tags run PLString, PLInt,
			// PLIntMatrix in that order.
			return (MeshData)APIEngine.RunMethod(this, "setElem", new object[] {(int)APIConstants.PLString, type, (int)APIConstants.PLInt, position, (int)APIConstants.PLIntMatrix, elem});
		}
		
		public MeshData setElemEntity(string type, int[] elem)
		{
			return (MeshData)APIEngine.RunMethod(this, "setElemEntity", new object[] {(int)APIConstants.PLString, type, (int)APIConstants.PLIntVector, elem});
		}
		
		public MeshData setElemEntity(string type, int position, int[] elem)
		{
			return (MeshData)APIEngine.RunMethod(this, "setElemEntity", new object[] {(int)APIConstants.PLString, type, (int)APIConstants.PLInt, position, (int)APIConstants.PLIntVector, elem});
		}
		
		public MeshData setVertex(double[][] vtx)
		{
			return (MeshData)APIEngine.RunMethod(this, "setVertex", new object[] {(int)APIConstants.PLDoubleMatrix, vtx});
		}
		
		public MeshData setVertex(int position, double[][] vtx)
		{
			return (MeshData)APIEngine.RunMethod(this, "setVertex", new object[] {(int)APIConstants.PLInt, position, (int)APIConstants.PLDoubleMatrix, vtx});
		}
		
		public void transferMesh()
		{
			APIEngine.RunMethod(this, "transferMesh");
		}
		
		public void transferMesh(string tag)
		{
			APIEngine.RunMethod(this, "transferMesh", new object[] {(int)APIConstants.PLString, tag});
		}
	}
}
