namespace VelteLix
{
  /// <summary>
  /// Proxy for an ordered list of batch features.
  /// </summary>
  public class BatchFeatureListImpl : PropFeatureListImpl<PropFeature>, BatchFeatureList 
  {
      internal BatchFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public BatchFeature create(string tag, string oper)
      {
          return (BatchFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", 0, tag, 0, oper);
      }

      /// <summary>
      /// The position goes with type tag 5 after the string tag; the engine interprets the
      /// position.
      /// </summary>
      public void move(string tag, int newPosition)
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "move", 0, tag, 5, newPosition);
      }
  }
}
