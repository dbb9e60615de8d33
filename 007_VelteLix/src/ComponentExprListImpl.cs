using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a list of variables as part of a model component.
	/// </summary>
	public class ComponentExprListImpl : ExprListImpl, ComponentExprList
	{

		/// <summary>
		/// Adds nothing beyond the base list.
		/// </summary>
		internal ComponentExprListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
