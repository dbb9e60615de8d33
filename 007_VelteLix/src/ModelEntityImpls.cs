/*
 * Wraps model entity lists and single features (materials, meshes, pairs, physics, probes,
 * property features, selections, views, work plane constraints, coordinate systems and couplings)
 * so that each call is handed to APIEngine.RunMethod. Each method passes itself as the target, an
 * operation name and a flat Object array in which every argument is preceded by its APIConstants
 * type code cast to int. The method then casts the returned object to its declared result type.
 * Component classes inherit all of their base list's operations, and some add create overloads
 * with fewer arguments. None of these classes declares fields, and each internal constructor hands
 * its three identifiers straight to its base class.
 */
using System;
using VelteLix.Engine;
using VelteLix.Util;

namespace VelteLix {
    #region Material
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class MaterialListImpl : PropFeatureListImpl<Material>, MaterialList {

        /// <summary>
        /// The constructor passes the three identifiers to the base constructor unchanged. Because
        /// it is internal, only code in this assembly can create the wrapper directly.
        /// </summary>
        internal MaterialListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

	public Material create(string tag) {
		// This builds a two-element array with the type code first and the value second, so
		// create("m1") sends {PLString, "m1"}. A returned object of another type makes the cast
		// throw InvalidCastException, and a null result comes back as null.
		return (Material) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag});
	}

	public Material create(string tag, string type) {
		// Each added argument adds another code and value pair, so this overload sends four
		// elements and the next one sends six.
		return (Material) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, type});
	}

	public Material create(string tag, string type, string component) {
		return (Material) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, type, (int)APIConstants.PLString, component});
	}

	public void move(string tag, int newPosition) {
		// The method returns nothing, so whatever RunMethod yields is discarded. The position is
		// tagged PLInt rather than PLString: move("m1", 2) sends {PLString, "m1", PLInt, 2}.
		APIEngine.RunMethod(this, "move", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition});
	}

    } 
    /// <summary>
    /// This class adds no members. Every create and move overload comes from MaterialListImpl, and
    /// only the ComponentMaterialList interface sets it apart.
    /// </summary>
    public class ComponentMaterialListImpl : MaterialListImpl, ComponentMaterialList {

        internal ComponentMaterialListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

    } 
    #endregion

    #region Mesh
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class MeshListImpl:ModelEntityListImpl<MeshSequence>,MeshList
    {

        internal MeshListImpl(int ModelID, int ObjectID, int[] ObjectLocation):base(ModelID, ObjectID, ObjectLocation){}

	/// <summary>
	/// Operations without arguments pass an empty array, so RunMethod receives only the target and
	/// the operation name.
	/// </summary>
	public void clearMeshes() {
		APIEngine.RunMethod(this, "clearMeshes", new Object[] {});
	}

	public MeshSequence create(string tag, string gtag) {
		// This create takes a second string, gtag, which is sent as its own PLString pair for a
		// four-element array.
		return (MeshSequence) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, gtag});
	}

	public void run() {
		APIEngine.RunMethod(this, "run", new Object[] {});
	}

	public void move(string tag, int newPosition) {
		APIEngine.RunMethod(this, "move", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition});
	}

    } 
    public class ComponentMeshListImpl : MeshListImpl, ComponentMeshList {

        internal ComponentMeshListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

        /// <summary>
        /// This adds a one-argument create beside the inherited two-argument one. C# picks the
        /// overload by argument count, and the engine receives two elements instead of four.
        /// </summary>
        public MeshSequence create(string tag) {
            return (MeshSequence) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag});
        }

    } 
    #endregion

    #region Pair
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class PairListImpl : ModelEntityListImpl<Pair>, PairList {

        internal PairListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

        public Pair create(string tag, string type, string geom) {
            return (Pair) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, type, (int)APIConstants.PLString, geom});
        }

        /// <summary>
        /// The int dimension is tagged PLInt, so this eight-element call differs from the
        /// three-string form both in length and in its last type code.
        /// </summary>
        public Pair create(string tag, string type, string geom, int dim) {
            return (Pair) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, type, (int)APIConstants.PLString, geom, (int)APIConstants.PLInt, dim});
        }

        public void move(string tag, int newPosition) {
		    APIEngine.RunMethod(this, "move", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition});
        }

    } 
    /// <summary>
    /// This class adds create overloads that leave out geom. Together with the inherited ones, the
    /// type offers four create forms.
    /// </summary>
    public class ComponentPairListImpl : PairListImpl, ComponentPairList {

        internal ComponentPairListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

        public Pair create(string tag, string type) {
            return (Pair) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, type});
        }

        /// <summary>
        /// A call such as create("p1", "t", 2) binds here rather than to the inherited three-string
        /// form because 2 is an int. It sends {PLString, "p1", PLString, "t", PLInt, 2}.
        /// </summary>
        public Pair create(string tag, string type, int dim) {
            return (Pair) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, type, (int)APIConstants.PLInt, dim});
        }

    } 
    #endregion

    #region Physics
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class PhysicsListImpl : ModelEntityListImpl<VelteLix.PhysicsPkg.Physics>, PhysicsList {

        internal PhysicsListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

        /// <summary>
        /// The result is cast to the Physics type from the PhysicsPkg namespace, which is written
        /// fully qualified throughout.
        /// </summary>
        public VelteLix.PhysicsPkg.Physics create(string tag, string physIntID) {
            return (VelteLix.PhysicsPkg.Physics) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, physIntID});
        }

        public VelteLix.PhysicsPkg.Physics create(string tag, string physIntID, string geom) {
            return (VelteLix.PhysicsPkg.Physics) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, physIntID, (int)APIConstants.PLString, geom});
        }

        /// <summary>
        /// The vector and matrix forms differ only in the code placed before defaultFieldNames:
        /// PLStringVector for string[] and PLStringMatrix for string[][]. The whole array goes into
        /// the Object array as a single element.
        /// </summary>
        public VelteLix.PhysicsPkg.Physics create(string tag, string physIntID, string geom, string[] defaultFieldNames) {
	    	return (VelteLix.PhysicsPkg.Physics) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, physIntID, (int)APIConstants.PLString, geom, (int)APIConstants.PLStringVector, defaultFieldNames});
        }

        public VelteLix.PhysicsPkg.Physics create(string tag, string physIntID, string geom, string[][] defaultFieldNames) {
            return (VelteLix.PhysicsPkg.Physics) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, physIntID, (int)APIConstants.PLString, geom, (int)APIConstants.PLStringMatrix, defaultFieldNames});
        }

        public void move(string tag, int newPosition) {
	    	APIEngine.RunMethod(this, "move", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition});
        }
        
    }
    public class ComponentPhysicsListImpl : PhysicsListImpl, ComponentPhysicsList {

        internal ComponentPhysicsListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

        /// <summary>
        /// These component overloads drop geom. A string[] third argument binds here, while a plain
        /// string binds to the inherited geom overload, so the engine sees PLStringVector rather
        /// than PLString in third position.
        /// </summary>
        public VelteLix.PhysicsPkg.Physics create(string tag, string physIntID, string[] defaultFieldNames) {
            return (VelteLix.PhysicsPkg.Physics) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, physIntID, (int)APIConstants.PLStringVector, defaultFieldNames});
        }

        public VelteLix.PhysicsPkg.Physics create(string tag, string physIntID, string[][] defaultFieldNames) {
            // Passing string[][] selects this form, and the third code becomes PLStringMatrix.
            return (VelteLix.PhysicsPkg.Physics) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, physIntID, (int)APIConstants.PLStringMatrix, defaultFieldNames});
        }

    } 
    #endregion

    #region Probe
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class ProbeFeatureListImpl : PropFeatureListImpl<PropFeature>, ProbeFeatureList {

        /// <summary>
        /// The generic argument is PropFeature, yet create casts its result to ProbeFeature, so the
        /// returned object must be of that type for the cast to succeed.
        /// </summary>
        internal ProbeFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

	public ProbeFeature create(string tag, string oper) {
		return (ProbeFeature) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper});
	}

	public void move(string tag, int newPosition) {
		APIEngine.RunMethod(this, "move", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition});
	}

    } 
    public class ComponentProbeFeatureListImpl : ProbeFeatureListImpl, ComponentProbeFeatureList {

        /// <summary>
        /// This class only has a constructor; create and move are inherited from
        /// ProbeFeatureListImpl.
        /// </summary>
        internal ComponentProbeFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

    } 
    #endregion

    #region Prop
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class ComponentPropFeatureListImpl : PropFeatureListImpl<PropFeature>, ComponentPropFeatureList {

        /// <summary>
        /// This class only has a constructor, and all of its list behavior comes from
        /// PropFeatureListImpl&lt;PropFeature&gt;.
        /// </summary>
        internal ComponentPropFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

    } 
    #endregion

    #region Selection
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class SelectionListImpl : PropFeatureListImpl<SelectionFeature>, SelectionList {

        internal SelectionListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

	public SelectionFeature create(string tag) {
		return (SelectionFeature) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag});
	}

	/// <summary>
	/// featureType is an optional second pair; the one-argument overload sends only the tag.
	/// </summary>
	public SelectionFeature create(string tag, string featureType) {
		return (SelectionFeature) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, featureType});
	}

	public void move(string tag, int newPosition) {
		APIEngine.RunMethod(this, "move", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition});
	}

    } 
    public class ComponentSelectionListImpl : SelectionListImpl, ComponentSelectionList {

        /// <summary>
        /// Create and move are inherited from SelectionListImpl unchanged.
        /// </summary>
        internal ComponentSelectionListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

    } 
    #endregion

    #region View
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class ViewListImpl : ModelEntityListImpl<View>, ViewList {

        internal ViewListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

        /// <summary>
        /// The three string pairs are sent in the order newTag, tag, geom. Both identifiers are
        /// tagged PLString, so swapping them changes which one the engine receives first.
        /// </summary>
        public View copyToGeometry(string newTag, string tag, string geom) {
            return (View) APIEngine.RunMethod(this, "copyToGeometry", new Object[] {(int)APIConstants.PLString, newTag, (int)APIConstants.PLString, tag, (int)APIConstants.PLString, geom});
        }

        /// <summary>
        /// This works like copyToGeometry with workPlane appended as a fourth PLString pair, eight
        /// elements in all.
        /// </summary>
        public View copyToWorkPlane(string newTag, string tag, string geom, string workPlane) {
            return (View) APIEngine.RunMethod(this, "copyToWorkPlane", new Object[] {(int)APIConstants.PLString, newTag, (int)APIConstants.PLString, tag, (int)APIConstants.PLString, geom, (int)APIConstants.PLString, workPlane});
        }

        public View create(string tag, string geom) {
            return (View) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, geom});
        }

        /// <summary>
        /// Overload resolution separates this from create(tag, geom) by the type of the second
        /// parameter, and the engine sees PLInt rather than PLString in that slot.
        /// </summary>
        public View create(string tag, int viewdim) {
            return (View) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, viewdim});
        }

        public View create(string tag, string geom, string workPlane) {
            return (View) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, geom, (int)APIConstants.PLString, workPlane});
        }

	    public void move(string tag, int newPosition) {
		    APIEngine.RunMethod(this, "move", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition});
	    }

    } 
    public class ComponentViewListImpl : ViewListImpl, ComponentViewList {

        /// <summary>
        /// All view operations are inherited from ViewListImpl.
        /// </summary>
        internal ComponentViewListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

    } 
    #endregion

    #region Work plane constraint
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class ConstrFeatureImpl : ParameterEntityImpl, ConstrFeature {

        /// <summary>
        /// This class derives from ParameterEntityImpl rather than a list base and adds only the
        /// two selection calls.
        /// </summary>
        internal ConstrFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }

	/// <summary>
	/// Both selection overloads cast to XDLocalSelection. The form without arguments sends an empty
	/// array, and the other sends a single PLString pair.
	/// </summary>
	public XDLocalSelection selection() {
		return (XDLocalSelection) APIEngine.RunMethod(this, "selection", new Object[] {});
	}

        public XDLocalSelection selection(String name) {
            return (XDLocalSelection) APIEngine.RunMethod(this, "selection", new Object[] {(int)APIConstants.PLString, name});
        }

    } 
    public class ConstrFeatureListImpl : GenericModelEntityListImpl<ConstrFeature>, ConstrFeatureList {

        /// <summary>
        /// A generic list of ConstrFeature that defines no methods of its own.
        /// </summary>
        internal ConstrFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

    } 
    public class ConstrImpl : ModelEntityImpl, Constr {

        internal ConstrImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

	public ConstrFeature create(string tag) {
		return (ConstrFeature) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag});
	}

	public ConstrFeatureList feature() {
		return (ConstrFeatureList) APIEngine.RunMethod(this, "feature", new Object[] {});
	}

	public ConstrFeature feature(string tag) {
		return (ConstrFeature) APIEngine.RunMethod(this, "feature", new Object[] {(int)APIConstants.PLString, tag});
	}

	/// <summary>
	/// The getter and setter share the operation name "global" and differ only in their argument
	/// array. The getter unboxes with (int), which throws InvalidCastException unless the result is
	/// a boxed int and NullReferenceException if it is null.
	/// </summary>
	public int global() {
		return (int) APIEngine.RunMethod(this, "global", new Object[] {});
	}

	/// <summary>
	/// The setter form casts its result to Constr, so chaining works only when RunMethod returns a
	/// Constr.
	/// </summary>
	public Constr global(int nglobal) {
		return (Constr) APIEngine.RunMethod(this, "global", new Object[] {(int)APIConstants.PLInt, nglobal});
	}

	/// <summary>
	/// shape follows the same getter and setter pairing: with no arguments it yields string[], and
	/// with a PLStringVector argument it yields Constr.
	/// </summary>
	public string[] shape() {
        return (string[]) APIEngine.RunMethod(this,"shape", new Object[] {});
	}

	public Constr shape(string[] shtags) {
		return (Constr) APIEngine.RunMethod(this, "shape", new Object[] {(int)APIConstants.PLStringVector, shtags});
	}

    } 
    public class ConstrListImpl : ModelEntityListImpl<Constr>, ConstrList {

        internal ConstrListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

        /// <summary>
        /// The two create overloads tag the second value as PLStringVector or PLInt, matching the
        /// shape and global forms on ConstrImpl.
        /// </summary>
        public Constr create(string tag, string[] shtags) {
            return (Constr) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLStringVector, shtags});
        }

        public Constr create(string tag, int nglobal) {
            return (Constr) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, nglobal});
        }
    }
    #endregion

    #region Coordsys
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class CoordsysImpl : PropFeatureImpl, Coordsys {

        internal CoordsysImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

	/// <summary>
	/// A getter returning string[]; a null result passes through the cast as null.
	/// </summary>
	public string[] coord() {
		return (string[]) APIEngine.RunMethod(this, "coord", new Object[] {});
	}

	/// <summary>
	/// This create lives on a single feature rather than on a list and returns Coordsys.
	/// </summary>
	public Coordsys create(string tag, string type) {
		return (Coordsys) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, type});
	}

	/// <summary>
	/// feature() returns the list and feature(tag) returns one element; both use the same operation
	/// name and differ only in the PLString tag pair.
	/// </summary>
	public CoordsysList feature() {
		return (CoordsysList) APIEngine.RunMethod(this, "feature", new Object[] {});
	}

	public Coordsys feature(string tag) {
		return (Coordsys) APIEngine.RunMethod(this, "feature", new Object[] {(int)APIConstants.PLString, tag});
	}

	/// <summary>
	/// The return types come from the PhysicsPkg namespace. As with feature, the tag overload adds
	/// a single PLString pair.
	/// </summary>
	public VelteLix.PhysicsPkg.FeatureInfoList featureInfo() {
		return (VelteLix.PhysicsPkg.FeatureInfoList) APIEngine.RunMethod(this, "featureInfo", new Object[] {});
	}

	public VelteLix.PhysicsPkg.FeatureInfo featureInfo(string tag) {
		return (VelteLix.PhysicsPkg.FeatureInfo) APIEngine.RunMethod(this, "featureInfo", new Object[] {(int)APIConstants.PLString, tag});
	}

	/// <summary>
	/// The (bool) unbox throws InvalidCastException unless the result is a boxed bool, and
	/// NullReferenceException if it is null.
	/// </summary>
	public bool isLinear() {
		return (bool) APIEngine.RunMethod(this, "isLinear", new Object[] {});
	}

	public bool isOrthonormal() {
		return (bool) APIEngine.RunMethod(this, "isOrthonormal", new Object[] {});
	}

    } 
    #endregion

    #region Cpl
    // -------------------------------------------------------------------------
    // -------------------------------------------------------------------------
    public class CplImpl : PropFeatureImpl, Cpl {

        internal CplImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {}

	/// <summary>
	/// These methods mirror Coordsys: create, feature() and feature(tag) forward to operations of
	/// those names and cast to Cpl or CplList.
	/// </summary>
	public Cpl create(string tag, string oper) {
		return (Cpl) APIEngine.RunMethod(this, "create", new Object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper});
	}

	public CplList feature() {
		return (CplList) APIEngine.RunMethod(this, "feature", new Object[] {});
	}

	public Cpl feature(string tag) {
		return (Cpl) APIEngine.RunMethod(this, "feature", new Object[] {(int)APIConstants.PLString, tag});
	}

	/// <summary>
	/// Unlike ConstrFeatureImpl, selection here always requires a name and casts to LocalSelection.
	/// </summary>
	public LocalSelection selection(string name) {
		return (LocalSelection) APIEngine.RunMethod(this, "selection", new Object[] {(int)APIConstants.PLString, name});
	}

	/// <summary>
	/// The result is cast to string, so any non-string object throws InvalidCastException, while
	/// null passes through.
	/// </summary>
	public string type() {
		return (string) APIEngine.RunMethod(this, "type", new Object[] {});
	}

    } 
    #endregion
}
