/*
 * Wraps an engine object as a local selection and forwards mesh-control requests to it by method
 * name through APIEngine.RunMethod. Each argument is sent as a type code from APIConstants
 * followed by its value. The engine's return value is cast to the declared C# type, so a result of
 * another type throws InvalidCastException.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class HideGeomImpl : LocalSelectionImpl, HideGeom {
		internal HideGeomImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		/// <summary>
		/// Because the parameter is params, callers may list entity numbers one by one or pass an
		/// array, and a call with no arguments sends an empty array.
		/// </summary>
		public HideGeom addMeshControl(params int[] entities) {
			return (HideGeom)APIEngine.RunMethod(this, "addMeshControl", new object[] { (int)APIConstants.PLIntVector, entities });
		}

		public int[] meshControlEntities(int dim) {
			return (int[])APIEngine.RunMethod(this, "meshControlEntities", new object[] { (int)APIConstants.PLInt, dim });
		}

		public int[] meshControlEntities(String mesh, int dim) {
			return (int[])APIEngine.RunMethod(this, "meshControlEntities", new object[] { (int)APIConstants.PLString, mesh, (int)APIConstants.PLInt, dim });
		}

		public HideGeom removeMeshControl(params int[] entities) {
			return (HideGeom)APIEngine.RunMethod(this, "removeMeshControl", new object[] { (int)APIConstants.PLIntVector, entities });
		}

		public HideGeom setMeshControl(params int[] entities) {
			return (HideGeom)APIEngine.RunMethod(this, "setMeshControl", new object[] { (int)APIConstants.PLIntVector, entities });
		}

	}

}
