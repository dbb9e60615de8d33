using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a Coefficient
	/// </summary>
	public class CoeffImpl : ModelEntityImpl, Coeff
	{

		/// <summary>
		/// Only the three identifiers are passed on to the base class.
		/// </summary>
		internal CoeffImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation)
		{
		}

		/// <summary>
		/// Adds a new coefficient feature to the list of coefficient features. str must be one of the predefined feature types.
		/// </summary>
		public CoeffFeature create (string tag)
		{
			// The tag is sent as the feature type to add; an unknown type is rejected by the
			// engine, not here.
			return (CoeffFeature)VelteLix.Engine.APIEngine.RunMethod (this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns the list of coefficient features.
		/// </summary>
		public CoeffFeatureList feature ()
		{
			// Without a tag, this returns the whole feature list.
			return (CoeffFeatureList)VelteLix.Engine.APIEngine.RunMethod (this, "feature", new object[]{ });
		}

		/// <summary>
		/// Returns the coefficient feature with the tag tag.
		/// </summary>
		public CoeffFeature feature (string tag)
		{
			// With a tag, this returns a single feature.
			return (CoeffFeature)VelteLix.Engine.APIEngine.RunMethod (this, "feature", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns the field that depends on the independent variables.
		/// </summary>
		public string[] field ()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod (this, "field", new object[]{ });
		}

		/// <summary>
		/// Sets the field of Coeffs to fields. The field is the dependent variable in an equation.
		/// </summary>
		public Coeff field (string[] fields)
		{
			// Replaces the whole field list, while the overload with a position replaces one
			// entry.
			return (Coeff)VelteLix.Engine.APIEngine.RunMethod (this, "field", new object[] { (int)VelteLix.Engine.APIConstants.PLStringVector, fields });
		}

		/// <summary>
		/// Sets the field of Coeffs at position pos to field. The field is the dependent variable in an equation.
		/// </summary>
		public Coeff field (int pos, string field)
		{
			// The position is sent first, before the field name.
			return (Coeff)VelteLix.Engine.APIEngine.RunMethod (this, "field", new object[] { (int)VelteLix.Engine.APIConstants.PLInt, pos, (int)VelteLix.Engine.APIConstants.PLString, field });
		}

		/// <summary>
		/// Returns an array of the integration rules.
		/// </summary>
		public string[] intRule ()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod (this, "intRule", new object[]{ });
		}

		/// <summary>
		/// Sets an array of the integration rules irlist
		/// </summary>
		public Coeff intRule (string[] irlist)
		{
			// Sends the whole array as a single vector argument.
			return (Coeff)VelteLix.Engine.APIEngine.RunMethod (this, "intRule", new object[] { (int)VelteLix.Engine.APIConstants.PLStringVector, irlist });
		}

		/// <summary>
		/// Sets the integration rule to irule at a certain position, when the feature has several integration rules.
		/// </summary>
		public Coeff intRule (int pos, string irule)
		{
			// Position first, then rule, matching the order of the field overload.
			return (Coeff)VelteLix.Engine.APIEngine.RunMethod (this, "intRule", new object[] { (int)VelteLix.Engine.APIConstants.PLInt, pos, (int)VelteLix.Engine.APIConstants.PLString, irule });
		}
	}
}
