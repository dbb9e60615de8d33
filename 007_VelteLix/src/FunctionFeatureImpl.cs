/*
 * Wraps one function feature held by the engine: its child features by list or tag, creating one,
 * its function names, importing, exporting and discarding data, and binding it to a model. Every
 * method is a direct pass-through to APIEngine.RunMethod, with string arguments coded as PLString.
 */
namespace VelteLix
{
  public class FunctionFeatureImpl : PropFeatureImpl, FunctionFeature 
  {
      internal FunctionFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public FunctionFeature create(string tag, string oper)
      {
          return (FunctionFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, oper);
      }

      public void discardData()
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "discardData");
      }

      public void exportData(string filename)
      {
          // No file is opened in this method; the name is handed to the engine as a PLString
          // argument.
          VelteLix.Engine.APIEngine.
              RunMethod(this, "exportData", (int)VelteLix.Engine.APIConstants.PLString, filename);
      }

      public FunctionFeatureList feature()
      {
          return (FunctionFeatureList)VelteLix.Engine.APIEngine.
              RunMethod(this, "feature");
      }

      public FunctionFeature feature(string tag)
      {
          return (FunctionFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "feature", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public string[] functionNames()
      {
          // The names come back as one string array, read fresh from the engine on each call.
          return (string[])VelteLix.Engine.APIEngine.
              RunMethod(this, "functionNames");
      }

      public void importData()
      {
          // Takes no file name, unlike exportData, so this call does not choose where the data
          // comes from.
          VelteLix.Engine.APIEngine.
              RunMethod(this, "importData");
      }

      public FunctionFeature model(string model)
      {
          // Sends the given model string and returns a FunctionFeature, so further calls can be
          // made on the result.
          return (FunctionFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "model", (int)VelteLix.Engine.APIConstants.PLString, model);
      }
  }
}
