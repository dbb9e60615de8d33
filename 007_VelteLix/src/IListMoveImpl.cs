using System;
using System.Linq;

using VelteLix.Engine;

namespace VelteLix {
	/// <summary>
	/// A standalone handle, not derived from the entity base, that sends only the move operation.
	/// </summary>
	public class IListMoveImpl : IListMove {

		/// <summary>
		/// Internal constructor
		/// </summary>
		/// <param name="ModelID">Model in which the API object will look up references in</param>
		/// <param name="ObjectID">Object reference ID</param>
		/// <param name="ObjectLocation">Object's location in its container's enumeration. ObjectLocation[0] for top-level objects, [0,0] for first sub-object.</param>
		internal IListMoveImpl(int ModelID, int ObjectID, int[] ObjectLocation) {
			// These three IDs are the full identity of the handle; Equals compares them.
			this.ModelID = ModelID; this.ObjectID = ObjectID; this.ObjectLocation = ObjectLocation;
		}

		#region Functions
		/// <summary>
		/// A string tag (code 0) and then an int position (code 5), in that order.
		/// </summary>
		public void move(String tag, int newPosition) {
			APIEngine.RunMethod(this, "move", new object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition });
		}

		/// <summary>
		/// Check if two objects are identical
		/// </summary>
		/// <param name="obj">Some object</param>
		/// <returns>Are the two objects identical?</returns>
		public override bool Equals(object obj) {
			// The as cast gives null for other types, so Equals returns false for them instead of
			// throwing.
			IListMoveImpl other = obj as IListMoveImpl;
			// The location is compared element by element, so two separate arrays with the same
			// contents count as equal.
			return (other != null &&
				this.ModelID == other.ModelID &&
				this.ObjectID == other.ObjectID &&
				this.ObjectLocation.SequenceEqual(other.ObjectLocation));
		}

		/// <summary>
		/// Hash code of the object which incorporates the IDs
		/// </summary>
		/// <returns>Hash code of object</returns>
		public override int GetHashCode() {
			// The hash leaves out ObjectLocation, so handles that differ only in location share a
			// hash; this still agrees with Equals. Example: ModelID 1 and ObjectID 2 give 8191 ^ 2
			// = 8189.
			return (8191 * this.ModelID) ^ this.ObjectID;
		}

		/// <summary>
		/// The text comes from the engine, so ToString makes a remote call.
		/// </summary>
		public override String ToString() {
			return (String)APIEngine.RunMethod(this, "toString", new object[] { });
		}

		#endregion

		#region Properties
		/// <summary>
		/// ID Reference to a Model object
		/// </summary>
		public int ModelID { get; private set; }

		/// <summary>
		/// ID Reference to a ModelEntity object.
		/// </summary>
		public int ObjectID { get; private set; }

		/// <summary>
		/// Object's location in its container's enumeration. ObjectLocation[0] for top-level objects, [0,0] for first sub-object.
		/// </summary>
		public int[] ObjectLocation { get; private set; }
		#endregion
	}
}
