/*
 * Drives one batch feature held by the engine: attaching it to a study or detaching it, running it
 * or continuing a run, and reading or setting the study tag. It also reaches its child batch
 * features, as a list or by tag, and can create one. Every method is a single forwarded call to
 * APIEngine.RunMethod. The void methods discard the reply, so their only effect is what the engine
 * does.
 */
namespace VelteLix
{
  public class BatchFeatureImpl : PropFeatureImpl, BatchFeature 
  {
      internal BatchFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public void attach(string study)
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "attach", (int)VelteLix.Engine.APIConstants.PLString, study);
      }

      public void continueRun()
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "continueRun");
      }

      public BatchFeature create(string tag, string oper)
      {
          // create is offered on the feature itself, with the same tag and oper arguments as the
          // list's create, and returns the new child as a BatchFeature.
          return (BatchFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, oper);
      }

      public void detach()
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "detach");
      }

      public BatchFeatureList feature()
      {
          return (BatchFeatureList)VelteLix.Engine.APIEngine.
              RunMethod(this, "feature");
      }

      public BatchFeature feature(string tag)
      {
          return (BatchFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "feature", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public void getInitialValue()
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "getInitialValue");
      }

      public bool isAttached()
      {
          // Asks the engine on every call, because this object stores no attached flag of its own.
          return (bool)VelteLix.Engine.APIEngine.
              RunMethod(this, "isAttached");
      }

      public void run()
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "run");
      }

      public string study()
      {
          // The same engine name "study" serves both overloads. With no argument it reads the tag,
          // and with a tag it sends one and returns nothing.
          return (string)VelteLix.Engine.APIEngine.
              RunMethod(this, "study");
      }

      public void study(string tag)
      {
          VelteLix.Engine.APIEngine.
              RunMethod(this, "study", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }
  }
}
