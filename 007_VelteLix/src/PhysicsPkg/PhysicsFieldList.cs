namespace VelteLix.PhysicsPkg
{
	/// <summary>
	/// List of the fields of a physics interface.
	/// </summary>
	public interface PhysicsFieldList : ModelEntityList<PhysicsField>
	{
	}
}
