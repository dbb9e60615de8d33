/*
 * Drives a geometry feature through the engine. Each method packs its arguments as pairs of an
 * APIConstants type tag cast to int followed by the value, then passes them with an operation name
 * to APIEngine.RunMethod and casts the reply to the declared return type. Lists, selections and
 * sequences are cast to other wrapper interfaces that can be used for further calls. No fields are
 * kept here, so every call goes straight to the engine.
 */
namespace VelteLix {
public class GeomFeatureImpl : GeomMeshFeatureImpl, GeomFeature
{
   internal GeomFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }
/// <summary>
/// For create("f1", "t1") the array is {PLString, "f1", PLString, "t1"}: each value is preceded by
/// its own tag, so adding a parameter means adding a tag-value pair at the matching position.
/// </summary>
public GeomFeature create(string featureTag, string featureType) {
      return (GeomFeature) VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, featureTag, (int)VelteLix.Engine.APIConstants.PLString, featureType});
   }

   public GeomObjectGroupSelection detail() {
      return (GeomObjectGroupSelection) VelteLix.Engine.APIEngine.RunMethod(this, "detail", new object[]{});
   }

/// <summary>
/// The edge index is sent behind a PLInt tag; endVertexDisconnect and startVertexDisconnect use the
/// same layout and differ only in the name sent.
/// </summary>
public void edgeDelete(int edge) {
      VelteLix.Engine.APIEngine.RunMethod(this, "edgeDelete", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge});
   }

   /// <summary>
   /// The reply is unboxed to int, so the engine must return a boxed int; a null reply or another
   /// numeric type throws at the cast.
   /// </summary>
   public int edgeNew() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "edgeNew", new object[]{});
   }

public void endVertexDisconnect(int edge) {
      VelteLix.Engine.APIEngine.RunMethod(this, "endVertexDisconnect", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge});
   }

public GeomFeatureList feature() {
      return (GeomFeatureList) VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[]{});
   }

/// <summary>
/// Sends the same name as the parameterless overload above and differs only by the tag-value pair,
/// so this cast expects a single GeomFeature rather than a GeomFeatureList.
/// </summary>
public GeomFeature feature(string tag) {
      return (GeomFeature) VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
   }

public GeomFeature find() {
      return (GeomFeature) VelteLix.Engine.APIEngine.RunMethod(this, "find", new object[]{});
   }

   public GeomSequence geom() {
      return (GeomSequence) VelteLix.Engine.APIEngine.RunMethod(this, "geom", new object[]{});
   }

   /// <summary>
   /// Hides the inherited importData, which is not virtual. Both versions send the same name with
   /// no arguments, so the engine receives the same call whichever one a reference binds to.
   /// </summary>
   public void importData() {
      VelteLix.Engine.APIEngine.RunMethod(this, "importData", new object[]{});
   }

public void importToTable() {
      VelteLix.Engine.APIEngine.RunMethod(this, "importToTable", new object[]{});
   }

/// <summary>
/// The reply is cast to string[]; a null reply passes through the cast as null.
/// </summary>
public string[] objectNames() {
      return (string[]) VelteLix.Engine.APIEngine.RunMethod(this, "objectNames", new object[]{});
   }

   public string[] outputSelection() {
      return (string[]) VelteLix.Engine.APIEngine.RunMethod(this, "outputSelection", new object[]{});
   }

public GeomProblemFeatureList problem() {
      return (GeomProblemFeatureList) VelteLix.Engine.APIEngine.RunMethod(this, "problem", new object[]{});
   }

/// <summary>
/// Looks up one problem feature by tag, in contrast to the list returned by the overload above.
/// </summary>
public GeomProblemFeature problem(string fTag) {
      return (GeomProblemFeature) VelteLix.Engine.APIEngine.RunMethod(this, "problem", new object[]{(int)VelteLix.Engine.APIConstants.PLString, fTag});
   }

public GeomObjectSelection selection(string name) {
      return (GeomObjectSelection) VelteLix.Engine.APIEngine.RunMethod(this, "selection", new object[]{(int)VelteLix.Engine.APIConstants.PLString, name});
   }

public void startVertexDisconnect(int edge) {
      VelteLix.Engine.APIEngine.RunMethod(this, "startVertexDisconnect", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge});
   }

/// <summary>
/// Both flags go as separate PLBoolean pairs in parameter order, addParameters first, so swapping
/// the arguments swaps which value each tag carries.
/// </summary>
public void updateCadParamTable(bool addParameters, bool overwriteValues) {
      VelteLix.Engine.APIEngine.RunMethod(this, "updateCadParamTable", new object[]{(int)VelteLix.Engine.APIConstants.PLBoolean, addParameters, (int)VelteLix.Engine.APIConstants.PLBoolean, overwriteValues});
   }

public void vertexDelete(int vertex) {
      VelteLix.Engine.APIEngine.RunMethod(this, "vertexDelete", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, vertex});
   }

   /// <summary>
   /// Unboxed like edgeNew; a reply that is not a boxed int throws at the cast.
   /// </summary>
   public int vertexNew() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "vertexNew", new object[]{});
   }

public void vertexSnap(int vertex) {
      VelteLix.Engine.APIEngine.RunMethod(this, "vertexSnap", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, vertex});
   }
}
}
