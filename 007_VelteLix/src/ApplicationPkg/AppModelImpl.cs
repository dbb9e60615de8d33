namespace VelteLix.ApplicationPkg
{
	/// <summary>
	/// Proxy for the application of a model; its calls are those of a model entity.
	/// </summary>
	public class AppModelImpl : ModelEntityImpl, AppModel
	{
		internal AppModelImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
