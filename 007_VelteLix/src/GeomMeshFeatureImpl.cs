/*
 * Reports a feature's build state through the engine: whether it is built, its status and message,
 * and its errors, warnings and problems as string arrays or as flags. Each method makes a
 * parameterless RunMethod call and casts the reply.
 */
namespace VelteLix {
public class GeomMeshFeatureImpl : PropFeatureImpl, GeomMeshFeature
{
   internal GeomMeshFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }
public string[] errors() {
      return (string[]) VelteLix.Engine.APIEngine.RunMethod(this, "errors", new object[]{});
   }

   /// <summary>
   /// hasError and errors are separate engine calls, and nothing here keeps their answers in step.
   /// A null reply throws at the bool unbox.
   /// </summary>
   public bool hasError() {
      return (bool) VelteLix.Engine.APIEngine.RunMethod(this, "hasError", new object[]{});
   }

public bool hasProblem() {
      return (bool) VelteLix.Engine.APIEngine.RunMethod(this, "hasProblem", new object[]{});
   }

   public bool hasWarning() {
      return (bool) VelteLix.Engine.APIEngine.RunMethod(this, "hasWarning", new object[]{});
   }

   /// <summary>
   /// Not virtual; GeomFeatureImpl declares its own importData with the same body, which hides this
   /// one.
   /// </summary>
   public void importData() {
      VelteLix.Engine.APIEngine.RunMethod(this, "importData", new object[]{});
   }

public bool isBuilt() {
      return (bool) VelteLix.Engine.APIEngine.RunMethod(this, "isBuilt", new object[]{});
   }

public string message() {
      return (string) VelteLix.Engine.APIEngine.RunMethod(this, "message", new object[]{});
   }

public string[] problems() {
      return (string[]) VelteLix.Engine.APIEngine.RunMethod(this, "problems", new object[]{});
   }

/// <summary>
/// status and message return single strings, while errors, problems and warnings cast to string[].
/// </summary>
public string status() {
      return (string) VelteLix.Engine.APIEngine.RunMethod(this, "status", new object[]{});
   }

   public string[] warnings() {
      return (string[]) VelteLix.Engine.APIEngine.RunMethod(this, "warnings", new object[]{});
   }
}
}
