/*
 * Forwards selection edits and queries to the engine: adding, removing or replacing entity
 * numbers, choosing all, geometry-based or global scopes, and reading entities by dimension. Edit
 * methods return the engine's reply cast to Selection. Queries return int arrays, ints or bools
 * unboxed from the reply. The geom overloads differ only in the sequence of typed arguments they
 * send.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class SelectionImpl  : AbstractSelectionImpl, Selection {
		internal SelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		/// <summary>
		/// Because the parameter is params, callers can write add(1, 2, 3). The array is sent whole
		/// as one PLIntVector pair, and an empty call sends an empty array.
		/// </summary>
		public Selection add(params int[] entities) {
			return (Selection)APIEngine.RunMethod(this, "add", new object[] { (int)APIConstants.PLIntVector, entities });
		}

		public Selection all() {
			return (Selection)APIEngine.RunMethod(this, "all", new object[] { });
		}

		public Selection allGeom() {
			return (Selection)APIEngine.RunMethod(this, "allGeom", new object[] { });
		}

		public Selection allVoids() {
			return (Selection)APIEngine.RunMethod(this, "allVoids", new object[] { });
		}

		/// <summary>
		/// dim is sent as a PLInt, and the engine's int array is returned as is; interiorEntities
		/// below uses the same encoding.
		/// </summary>
		public int[] entities(int dim) {
			return (int[])APIEngine.RunMethod(this, "entities", new object[] { (int)APIConstants.PLInt, dim });
		}

		public Selection geom(String geom) {
			return (Selection)APIEngine.RunMethod(this, "geom", new object[] { (int)APIConstants.PLString, geom });
		}

		/// <summary>
		/// Unlike geom(String), this overload sends only a PLInt, so the engine sees a different
		/// code sequence.
		/// </summary>
		public Selection geom(int dim) {
			return (Selection)APIEngine.RunMethod(this, "geom", new object[] { (int)APIConstants.PLInt, dim });
		}

		public Selection geom(String geom, int dim) {
			return (Selection)APIEngine.RunMethod(this, "geom", new object[] { (int)APIConstants.PLString, geom, (int)APIConstants.PLInt, dim });
		}

		/// <summary>
		/// Arguments go in the fixed order geom, highdim, lowdim, typelist, each with its own type
		/// code. Swapping highdim and lowdim still compiles, because both are int.
		/// </summary>
		public Selection geom(String geom, int highdim, int lowdim, String[] typelist) {
			return (Selection)APIEngine.RunMethod(this, "geom", new object[] { (int)APIConstants.PLString, geom, (int)APIConstants.PLInt, highdim, (int)APIConstants.PLInt, lowdim, (int)APIConstants.PLStringVector, typelist });
		}

		public Selection global() {
			return (Selection)APIEngine.RunMethod(this, "global", new object[] { });
		}

		/// <summary>
		/// flag is sent as a PLBoolean pair; isInheriting reads the setting back.
		/// </summary>
		public Selection inherit(bool flag) {
			return (Selection)APIEngine.RunMethod(this, "inherit", new object[] { (int)APIConstants.PLBoolean, flag });
		}

		/// <summary>
		/// This unboxing cast, and those in the bool queries below, throw if the engine returns
		/// null or a different boxed type.
		/// </summary>
		public int inputDimension() {
			return (int)APIEngine.RunMethod(this, "inputDimension", new object[] { });
		}

		public int[] inputEntities() {
			return (int[])APIEngine.RunMethod(this, "inputEntities", new object[] { });
		}

		public int[] interiorEntities(int dim) {
			return (int[])APIEngine.RunMethod(this, "interiorEntities", new object[] { (int)APIConstants.PLInt, dim });
		}

		public bool isGeom() {
			return (bool)APIEngine.RunMethod(this, "isGeom", new object[] { });
		}

		public bool isGlobal() {
			return (bool)APIEngine.RunMethod(this, "isGlobal", new object[] { });
		}

		public bool isInheriting() {
			return (bool)APIEngine.RunMethod(this, "isInheriting", new object[] { });
		}

		/// <summary>
		/// remove and set use the same PLIntVector encoding as add; only the engine method name
		/// differs.
		/// </summary>
		public Selection remove(params int[] entities) {
			return (Selection)APIEngine.RunMethod(this, "remove", new object[] { (int)APIConstants.PLIntVector, entities });
		}

		public Selection set(params int[] entities) {
			return (Selection)APIEngine.RunMethod(this, "set", new object[] { (int)APIConstants.PLIntVector, entities });
		}

	}

}
