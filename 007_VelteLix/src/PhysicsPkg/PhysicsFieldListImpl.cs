/*
 * Typed list of PhysicsField entities; the constructor only passes its ids to the list base.
 */
using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class PhysicsFieldListImpl : ModelEntityListImpl<PhysicsField>, PhysicsFieldList
	{
		internal PhysicsFieldListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




	}

}
