using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a list of extra dimensions as part of a model component.
	/// </summary>
	public class ComponentExtraDimListImpl : ExtraDimListImpl, ComponentExtraDimList
	{

		/// <summary>
		/// Adds nothing beyond the base list.
		/// </summary>
		internal ComponentExtraDimListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
