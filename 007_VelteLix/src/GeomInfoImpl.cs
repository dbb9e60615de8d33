/*
 * Queries a model object's geometry through the engine: entity counts, coordinates, adjacency
 * between entity dimensions, and evaluations on edges and faces at given parameters. Each method
 * sends an operation name and a tag-value argument array to APIEngine.RunMethod and casts the
 * reply. The rank of each return type, from a single int up to double[][][][], must therefore
 * match what the engine returns. Nothing is cached here: repeated calls query the engine again,
 * and the class holds no fields of its own.
 */
namespace VelteLix {
public class GeomInfoImpl : ModelEntityImpl, GeomInfo {
   internal GeomInfoImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }

   /// <summary>
   /// Sends an empty argument array and discards whatever the engine replies.
   /// </summary>
   public void check() {
      VelteLix.Engine.APIEngine.RunMethod(this, "check", new object[]{});
   }

/// <summary>
/// Sends the edge index behind PLInt and the parameter values behind PLDoubleVector. The reply is
/// cast to a flat double[], unlike the derivative calls below, which expect double[][].
/// </summary>
public double[] edgeCurvature(int edge, double[]  s) {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeCurvature", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge, (int)VelteLix.Engine.APIConstants.PLDoubleVector, s});
   }

/// <summary>
/// Uses the same two arguments as edgeCurvature; edgeDDDX, edgeDDX, edgeDX and edgeNormal all cast
/// to double[][], so a flat reply would throw at the cast.
/// </summary>
public double[][] edgeDDDX(int edge, double[]  s) {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeDDDX", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge, (int)VelteLix.Engine.APIConstants.PLDoubleVector, s});
   }

public double[][] edgeDDX(int edge, double[]  s) {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeDDX", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge, (int)VelteLix.Engine.APIConstants.PLDoubleVector, s});
   }

public double[][] edgeDX(int edge, double[]  s) {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeDX", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge, (int)VelteLix.Engine.APIConstants.PLDoubleVector, s});
   }

/// <summary>
/// Unlike the other edge calls, all three arguments are int arrays sent behind PLIntVector rather
/// than a single index.
/// </summary>
public double[] edgeMaxFaceAngle(int[] edge, int[]  face1, int[]  face2) {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeMaxFaceAngle", new object[]{(int)VelteLix.Engine.APIConstants.PLIntVector, edge, (int)VelteLix.Engine.APIConstants.PLIntVector, face1, (int)VelteLix.Engine.APIConstants.PLIntVector, face2});
   }

public double[][] edgeNormal(int edge, double[]  s) {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeNormal", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge, (int)VelteLix.Engine.APIConstants.PLDoubleVector, s});
   }

/// <summary>
/// Sends only the edge index; no parameter values are passed.
/// </summary>
public double[] edgeParamRange(int edge) {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeParamRange", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge});
   }

public double[] edgeTorsion(int edge, double[]  s) {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeTorsion", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge, (int)VelteLix.Engine.APIConstants.PLDoubleVector, s});
   }

/// <summary>
/// The second argument is a double array sent behind PLDoubleVector, in the same position as s in
/// the sibling edge calls.
/// </summary>
public double[][] edgeX(int edge, double[]  featureTag) {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "edgeX", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, edge, (int)VelteLix.Engine.APIConstants.PLDoubleVector, featureTag});
   }

   /// <summary>
   /// The boolean reply is unboxed, so a null reply throws at the cast instead of reading as false.
   /// </summary>
   public bool exists() {
      return (bool) VelteLix.Engine.APIEngine.RunMethod(this, "exists", new object[]{});
   }

/// <summary>
/// Face evaluations take the face index behind PLInt and a parameter matrix behind PLDoubleMatrix.
/// This one expects the deepest reply, a four-level jagged array.
/// </summary>
public double[][][][] faceDDX(int face, double[][]  param) {
      return (double[][][][]) VelteLix.Engine.APIEngine.RunMethod(this, "faceDDX", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, param});
   }

/// <summary>
/// faceDX, faceFF1 and faceFF2 share this argument layout and all cast to double[][][].
/// </summary>
public double[][][] faceDX(int face, double[][]  param) {
      return (double[][][]) VelteLix.Engine.APIEngine.RunMethod(this, "faceDX", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, param});
   }

public double[][][] faceFF1(int face, double[][]  param) {
      return (double[][][]) VelteLix.Engine.APIEngine.RunMethod(this, "faceFF1", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, param});
   }

public double[][][] faceFF2(int face, double[][]  param) {
      return (double[][][]) VelteLix.Engine.APIEngine.RunMethod(this, "faceFF2", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, param});
   }

/// <summary>
/// The curvature calls take a parameter matrix but cast the reply to a flat double[].
/// </summary>
public double[] faceGaussCurvature(int face, double[][]  param) {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "faceGaussCurvature", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, param});
   }

public double[] faceMeanCurvature(int face, double[][]  param) {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "faceMeanCurvature", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, param});
   }

/// <summary>
/// faceNormal and faceX cast to double[][], one rank below faceDX.
/// </summary>
public double[][] faceNormal(int face, double[][]  param) {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "faceNormal", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, param});
   }

/// <summary>
/// Like edgeParamRange, sends only the index.
/// </summary>
public double[] faceParamRange(int face) {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "faceParamRange", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face});
   }

public double[][] faceX(int face, double[][]  param) {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "faceX", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, face, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, param});
   }

   /// <summary>
   /// The two-argument form casts to int[][] for a whole pair of dimensions. The three-argument
   /// form below adds fromIdx and expects a single int[]. getAdjExt, getAdjExtOrient and
   /// getAdjOrient follow the same split.
   /// </summary>
   public int[][] getAdj(int fromDim, int toDim) {
      return (int[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdj", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim});
   }

   /// <summary>
   /// Sends three PLInt pairs in order: fromDim, toDim, fromIdx. Swapping the dimensions sends a
   /// different query.
   /// </summary>
   public int[] getAdj(int fromDim, int toDim, int fromIdx) {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdj", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim, (int)VelteLix.Engine.APIConstants.PLInt, fromIdx});
   }

   public int[][] getAdjExt(int fromDim, int toDim) {
      return (int[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdjExt", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim});
   }

   public int[] getAdjExt(int fromDim, int toDim, int fromIdx) {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdjExt", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim, (int)VelteLix.Engine.APIConstants.PLInt, fromIdx});
   }

   public int[][] getAdjExtOrient(int fromDim, int toDim) {
      return (int[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdjExtOrient", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim});
   }

   public int[] getAdjExtOrient(int fromDim, int toDim, int fromIdx) {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdjExtOrient", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim, (int)VelteLix.Engine.APIConstants.PLInt, fromIdx});
   }

   public int[][] getAdjOrient(int fromDim, int toDim) {
      return (int[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdjOrient", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim});
   }

   public int[] getAdjOrient(int fromDim, int toDim, int fromIdx) {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdjOrient", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim, (int)VelteLix.Engine.APIConstants.PLInt, fromIdx});
   }

   /// <summary>
   /// Only the two-argument form is declared for the sparse variant.
   /// </summary>
   public int[][] getAdjSparse(int fromDim, int toDim) {
      return (int[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getAdjSparse", new object[]{(int)VelteLix.Engine.APIConstants.PLInt, fromDim, (int)VelteLix.Engine.APIConstants.PLInt, toDim});
   }

/// <summary>
/// Every getter from here to the end of the class sends an empty argument array; the getters differ
/// only in the name sent and the cast applied.
/// </summary>
public double[] getBoundingBox() {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "getBoundingBox", new object[]{});
   }

public double[][] getEdge() {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getEdge", new object[]{});
   }

public double[][] getFace() {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getFace", new object[]{});
   }

/// <summary>
/// The count getters unbox an int, so a null or non-int reply throws at the cast.
/// </summary>
public int getNBoundaries() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "getNBoundaries", new object[]{});
   }

public int getNDomains() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "getNDomains", new object[]{});
   }

public int getNEdges() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "getNEdges", new object[]{});
   }

   /// <summary>
   /// getNEntities and getNEntitiesMesh cast to int[] rather than a single int.
   /// </summary>
   public int[] getNEntities() {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getNEntities", new object[]{});
   }

   public int[] getNEntitiesMesh() {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getNEntitiesMesh", new object[]{});
   }

public int getNFaces() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "getNFaces", new object[]{});
   }

public int getNFiniteVoids() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "getNFiniteVoids", new object[]{});
   }

public int getNVertices() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "getNVertices", new object[]{});
   }

public double[][] getPEdge() {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getPEdge", new object[]{});
   }

public double[][] getPVertex() {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getPVertex", new object[]{});
   }

   public double[] getSD() {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "getSD", new object[]{});
   }

   public int getSDim() {
      return (int) VelteLix.Engine.APIEngine.RunMethod(this, "getSDim", new object[]{});
   }

/// <summary>
/// getStartEnd, getUpDown and getUpDownExt cast to int[][]; a reply of another shape throws at the
/// cast.
/// </summary>
public int[][] getStartEnd() {
      return (int[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getStartEnd", new object[]{});
   }

   public string getType() {
      return (string) VelteLix.Engine.APIEngine.RunMethod(this, "getType", new object[]{});
   }

   public int[][] getUpDown() {
      return (int[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getUpDown", new object[]{});
   }

   public int[][] getUpDownExt() {
      return (int[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getUpDownExt", new object[]{});
   }

   /// <summary>
   /// getVertex, getVertexCoord and getVtx are three separate engine names, each cast to
   /// double[][]; here they are distinct calls, not aliases.
   /// </summary>
   public double[][] getVertex() {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getVertex", new object[]{});
   }

   public double[][] getVertexCoord() {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getVertexCoord", new object[]{});
   }

public int[] getVertexDomain() {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getVertexDomain", new object[]{});
   }

public double[][] getVtx() {
      return (double[][]) VelteLix.Engine.APIEngine.RunMethod(this, "getVtx", new object[]{});
   }

   /// <summary>
   /// Like exists, the boolean is unboxed, so a null reply throws rather than reading as false.
   /// </summary>
   public bool hasCadRep() {
      return (bool) VelteLix.Engine.APIEngine.RunMethod(this, "hasCadRep", new object[]{});
   }

   public bool voidsAreLabeled() {
      return (bool) VelteLix.Engine.APIEngine.RunMethod(this, "voidsAreLabeled", new object[]{});
   }
}
}
