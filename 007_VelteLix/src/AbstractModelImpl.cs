/*
 * Exposes the parts of a model held by the engine, such as its unit system, coordinate systems,
 * geometry, meshes, materials, physics, selections, variables and views, as typed C# calls. No
 * method builds data itself: each passes this object, an engine method name and any arguments to
 * VelteLix.Engine.APIEngine.RunMethod, then casts the reply. Each name comes in two forms. The
 * form with no argument returns the whole list, and the form with a string returns one item, or
 * for baseSystem a model. Both forms send the same engine method name, and only the argument list
 * tells them apart.
 */
namespace VelteLix
{
  /// <summary>
  /// Adds the lookup methods and passes the identifiers it is built with on to ModelEntityImpl
  /// unchanged.
  /// </summary>
  public class AbstractModelImpl : ModelEntityImpl, AbstractModel 
  {
      /// <summary>
      /// Internal, so only code in this assembly creates these wrappers. No check is made here on a
      /// null or empty ObjectLocation.
      /// </summary>
      internal AbstractModelImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public UnitSystem baseSystem()
      {
          // The cast to UnitSystem makes a reply of any other type fail at this call rather than
          // later.
          return (UnitSystem)VelteLix.Engine.APIEngine.
              RunMethod(this, "baseSystem");
      }

      public AbstractModel baseSystem(string name)
      {
          // Every string argument in this file is sent the same way, as a PLString type code
          // followed by its value. Unlike the no-argument form, this reply is cast to
          // AbstractModel, not UnitSystem.
          return (AbstractModel)VelteLix.Engine.APIEngine.
              RunMethod(this, "baseSystem", (int)VelteLix.Engine.APIConstants.PLString, name);
      }

      public CoordsysList coordSystem()
      {
          return (CoordsysList)VelteLix.Engine.APIEngine.
              RunMethod(this, "coordSystem");
      }

      public Coordsys coordSystem(string tag)
      {
          // Looks up one coordinate system by tag. Nothing here checks the tag, so the engine
          // decides what an unknown or null tag yields.
          return (Coordsys)VelteLix.Engine.APIEngine.
              RunMethod(this, "coordSystem", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public CplList cpl()
      {
          return (CplList)VelteLix.Engine.APIEngine.
              RunMethod(this, "cpl");
      }

      public Cpl cpl(string tag)
      {
          return (Cpl)VelteLix.Engine.APIEngine.
              RunMethod(this, "cpl", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public ExtraDimList extraDim()
      {
          return (ExtraDimList)VelteLix.Engine.APIEngine.
              RunMethod(this, "extraDim");
      }

      public ExtraDimFeature extraDim(string tag)
      {
          return (ExtraDimFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "extraDim", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public FunctionFeatureList func()
      {
          return (FunctionFeatureList)VelteLix.Engine.APIEngine.
              RunMethod(this, "func");
      }

      public FunctionFeature func(string tag)
      {
          return (FunctionFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "func", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public GeomList geom()
      {
          return (GeomList)VelteLix.Engine.APIEngine.
              RunMethod(this, "geom");
      }

      /// <summary>
      /// A single geometry tag yields a GeomSequence rather than a plain feature, and mesh(tag)
      /// does the same with MeshSequence.
      /// </summary>
      public GeomSequence geom(string tag)
      {
          return (GeomSequence)VelteLix.Engine.APIEngine.
              RunMethod(this, "geom", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public ProbeFeatureList massProp()
      {
          // Returns the same type, ProbeFeatureList, as probe(). The two lists are kept apart only
          // by the engine method name sent, "massProp" versus "probe".
          return (ProbeFeatureList)VelteLix.Engine.APIEngine.
              RunMethod(this, "massProp");
      }

      public ProbeFeature massProp(string tag)
      {
          return (ProbeFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "massProp", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public MaterialList material()
      {
          return (MaterialList)VelteLix.Engine.APIEngine.
              RunMethod(this, "material");
      }

      public Material material(string tag)
      {
          return (Material)VelteLix.Engine.APIEngine.
              RunMethod(this, "material", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public MeshList mesh()
      {
          return (MeshList)VelteLix.Engine.APIEngine.
              RunMethod(this, "mesh");
      }

      public MeshSequence mesh(string tag)
      {
          return (MeshSequence)VelteLix.Engine.APIEngine.
              RunMethod(this, "mesh", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      /// <summary>
      /// Coupling types are taken from PhysicsPkg. physics() returns the unqualified PhysicsList,
      /// and only its single item, physics(tag), is PhysicsPkg.Physics.
      /// </summary>
      public PhysicsPkg.MultiphysicsCouplingList multiphysics()
      {
          return (PhysicsPkg.MultiphysicsCouplingList)VelteLix.Engine.APIEngine.
              RunMethod(this, "multiphysics");
      }

      public PhysicsPkg.MultiphysicsCoupling multiphysics(string tag)
      {
          return (PhysicsPkg.MultiphysicsCoupling)VelteLix.Engine.APIEngine.
              RunMethod(this, "multiphysics", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public PairList pair()
      {
          return (PairList)VelteLix.Engine.APIEngine.
              RunMethod(this, "pair");
      }

      public Pair pair(string tag)
      {
          return (Pair)VelteLix.Engine.APIEngine.
              RunMethod(this, "pair", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public PhysicsList physics()
      {
          return (PhysicsList)VelteLix.Engine.APIEngine.
              RunMethod(this, "physics");
      }

      public PhysicsPkg.Physics physics(string tag)
      {
          return (PhysicsPkg.Physics)VelteLix.Engine.APIEngine.
              RunMethod(this, "physics", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public ProbeFeatureList probe()
      {
          return (ProbeFeatureList)VelteLix.Engine.APIEngine.
              RunMethod(this, "probe");
      }

      public ProbeFeature probe(string tag)
      {
          return (ProbeFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "probe", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public SelectionList selection()
      {
          return (SelectionList)VelteLix.Engine.APIEngine.
              RunMethod(this, "selection");
      }

      public SelectionFeature selection(string tag)
      {
          // One selection comes back as a SelectionFeature, while the no-argument form returns a
          // SelectionList.
          return (SelectionFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "selection", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public ExprList variable()
      {
          // Model variables are handed back as expressions: ExprList for all of them, Expr for one
          // tag.
          return (ExprList)VelteLix.Engine.APIEngine.
              RunMethod(this, "variable");
      }

      public Expr variable(string tag)
      {
          return (Expr)VelteLix.Engine.APIEngine.
              RunMethod(this, "variable", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public ViewList view()
      {
          return (ViewList)VelteLix.Engine.APIEngine.
              RunMethod(this, "view");
      }

      public View view(string tag)
      {
          return (View)VelteLix.Engine.APIEngine.
              RunMethod(this, "view", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }
  }
}
