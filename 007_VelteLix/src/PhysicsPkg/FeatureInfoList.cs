namespace VelteLix.PhysicsPkg
{
	/// <summary>
	/// List of feature information entries.
	/// </summary>
	public interface FeatureInfoList : GenericModelEntityList<FeatureInfo>
	{
	}
}
