namespace VelteLix
{
	/// <summary>	
	/// Used for nested sequences; child class to Sequence.    
	/// </summary>
	public class GeomSubsequenceImpl : GeomSequenceImpl, GeomSubsequence
	{
				/// <summary>
				/// Inherits every sequence call unchanged.
				/// </summary>
				internal GeomSubsequenceImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
