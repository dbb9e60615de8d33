namespace VelteLix.ApplicationPkg
{
	/// <summary>
	/// The application of a model, as Model.app() returns it.
	/// </summary>
	public interface AppModel : ModelEntity, PrimitiveModelEntity
	{
	}
}
