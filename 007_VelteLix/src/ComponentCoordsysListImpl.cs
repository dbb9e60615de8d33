using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a list of coordinate systems as part of a model component.
	/// </summary>
	public class ComponentCoordsysListImpl : CoordsysListImpl, ComponentCoordsysList
	{

		/// <summary>
		/// Only the three identifiers are passed on to the base class.
		/// </summary>
		internal ComponentCoordsysListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		/// <summary>
		/// Creates and returns a new coordinate system with tag tag. The type of the coordinate system is indicated by type.
		/// </summary>
		public new Coordsys create(string tag, string type)
		{
			// This hides the three-argument create; inside a component no geometry tag is sent.
			return (Coordsys)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type });
		}

	}
}
