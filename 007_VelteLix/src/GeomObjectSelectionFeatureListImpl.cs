/*
 * List of selection features that adds one creation call, forwarding the new feature's tag and
 * type to the engine.
 */
namespace VelteLix
{
	/// <summary>	
	/// Implementation of object GeomObjectSelectionFeatureList   
	/// </summary>
	public class GeomObjectSelectionFeatureListImpl : ModelEntityListImpl<GeomObjectSelectionFeature>, GeomObjectSelectionFeatureList 
	{
				internal GeomObjectSelectionFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
		/// <summary>
		/// Both strings go as PLString entries, tag first, and the engine's reply is cast to
		/// GeomObjectSelectionFeature.
		/// </summary>
		public GeomObjectSelectionFeature create(string selectionTag, string selectionType)
		{
			    GeomObjectSelectionFeatureListImpl _this = this;
						string _method = "create";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, selectionTag, (int)VelteLix.Engine.APIConstants.PLString, selectionType};
						return (GeomObjectSelectionFeature)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
	}
}
