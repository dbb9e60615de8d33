using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a list of coupling features as part of a component.
	/// </summary>
	public class ComponentCplListImpl : CplListImpl, ComponentCplList
	{

		/// <summary>
		/// Only the three identifiers are passed on to the base class.
		/// </summary>
		internal ComponentCplListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		/// <summary>
		/// Returns a newly created coupling feature of the type given by str. 
		/// </summary>
		public new Cpl create(string tag, string type)
		{
			// This hides the base two-argument create with an identical call, so it returns the
			// same result.
			return (Cpl)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type });
		}

	}
}
