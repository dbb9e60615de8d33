    /*
     * Declares the accessors of a model. Every part except baseSystem comes as a pair: a
     * no-argument getter returning the whole list and a tag overload returning one item. massProp
     * and probe share the ProbeFeature types.
     */
    using System;
    using VelteLix.PhysicsPkg;

    namespace VelteLix {
      public interface AbstractModel : ModelEntity, PrimitiveModelEntity {
        UnitSystem baseSystem();
        /// <summary>
        /// The String overload returns the AbstractModel rather than a UnitSystem.
        /// </summary>
        AbstractModel baseSystem(String name);
        CoordsysList coordSystem();
        CplList cpl();
        Coordsys coordSystem(String tag);
        Cpl cpl(String tag);
        ExtraDimList extraDim();
        ExtraDimFeature extraDim(String tag);
        FunctionFeatureList func();
        FunctionFeature func(String tag);
        GeomList geom();
        GeomSequence geom(String tag);
        ProbeFeatureList massProp();
        ProbeFeature massProp(String tag);
        MaterialList material();
        Material material(String tag);
        MeshList mesh();
        MeshSequence mesh(String tag);
        MultiphysicsCouplingList multiphysics();
        MultiphysicsCoupling multiphysics(String tag);
        PairList pair();
        Pair pair(String tag);
        PhysicsList physics();
        Physics physics(String tag);
        ProbeFeatureList probe();
        ProbeFeature probe(String tag);
        SelectionList selection();
        SelectionFeature selection(String tag);
        ExprList variable();
        Expr variable(String tag);
        ViewList view();
        View view(String tag);
      }
    }
