using System.Runtime.CompilerServices;
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PhysicsPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the OdeList interface.
	/// </summary>
	public class OdeListImpl : GenericModelEntityListImpl<Ode>, OdeList
	{

		/// <summary>
		/// Gets all list behaviour from the generic base typed on Ode.
		/// </summary>
		internal OdeListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
