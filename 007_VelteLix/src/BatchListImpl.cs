/*
 * Manages the model's collection of batch entries as a plain list: create, get, remove and clear
 * by tag, with size and tags for reading it. Unlike the feature lists, it derives from
 * ModelEntityImpl directly. Each method is one call to APIEngine.RunMethod whose reply, where
 * there is one, is cast to the declared type.
 */
namespace VelteLix
{
  public class BatchListImpl : ModelEntityImpl, BatchList 
  {
      internal BatchListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public void clear()
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "clear");
      }

      public BatchFeature create(string tag, string type)
      {
          return (BatchFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type);
      }

      public BatchFeatureList feature()
      {
          return (BatchFeatureList)VelteLix.Engine.APIEngine.
              RunMethod(this, "feature");
      }

      public BatchFeature get(string tag)
      {
          // Here the lookup by tag is named get, where other wrappers use an overloaded
          // feature(tag).
          return (BatchFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "get", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public void remove(string tag)
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "remove", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public int size()
      {
          // size() and tags() are separate engine calls, so they can disagree if the list changes
          // between them.
          return (int)VelteLix.Engine.APIEngine.
              RunMethod(this, "size");
      }

      public string[] tags()
      {
          return (string[])VelteLix.Engine.APIEngine.
              RunMethod(this, "tags");
      }
  }
}
