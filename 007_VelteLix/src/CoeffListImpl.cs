using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a list of coefficients.
	/// </summary>
	public class CoeffListImpl : ModelEntityListImpl<Coeff>, CoeffList
	{

		internal CoeffListImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation)
		{
		}

		/// <summary>
		/// Adds a Coefficient with tag tag. where field is the field that depends on the independent variables of the model.
		/// </summary>
		public Coeff create (string tag, string field)
		{
			// A single field is sent as a string, while an array of fields is sent as a vector;
			// each shape reaches a different remote overload.
			return (Coeff)VelteLix.Engine.APIEngine.RunMethod (this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, field });
		}

		/// <summary>
		/// Adds a Coefficient with tag tag.
		/// </summary>
		public Coeff create (string tag, string[] fields)
		{
			return (Coeff)VelteLix.Engine.APIEngine.RunMethod (this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLStringVector, fields });
		}
	}
}
