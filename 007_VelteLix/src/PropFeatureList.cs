using System;
namespace VelteLix
{
	/// <summary>
	/// This interface is used to give access to the creation and iteration mechanism for 
	/// PropEntities.
	/// </summary>
	/// <typeparam name="T"> Return type </typeparam>
	public interface PropFeatureList<T>: ModelEntityList<T>
	{
		/// <summary>
		/// Creates a new element with a given name (tag) and a given feature id (oper), 
		/// e.g. oper = "SourceTimeDep"
		/// </summary>
		/// <param name="tag"> ModelEntity name. </param>
		/// <param name="oper"> Feature id </param>
		/// <returns> The new element. </returns>
		PropFeature create(String tag, String oper);
	}
}
