namespace VelteLix
{
	/// <summary>
	/// The materials list of a model component.
	/// </summary>
	public interface ComponentMaterialList : MaterialList
	{
	}
}
