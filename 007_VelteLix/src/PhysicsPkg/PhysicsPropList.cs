namespace VelteLix.PhysicsPkg
{
	/// <summary>
	/// List of the properties of a physics interface.
	/// </summary>
	public interface PhysicsPropList : ModelEntityList<PhysicsProp>
	{
	}
}
