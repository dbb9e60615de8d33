using System;
using VelteLix.Engine;
using VelteLix.ApplicationPkg;
using VelteLix.PhysicsPkg;

namespace VelteLix
{
	/// <summary>
	/// Model facade for one engine-side model. Every member forwards to APIEngine.RunMethod with
	/// the engine method name as a string, so renaming a C# member is harmless but changing a
	/// string literal changes which engine method runs.
	/// </summary>
	public class ModelImpl : AbstractModelImpl, Model, AbstractModel, ModelEntity, PrimitiveModelEntity
	{
		/// <summary>
		/// The three ids are handed unchanged to the base class, which is what lets RunMethod tell
		/// the engine which object a call targets. Instances are created only inside this assembly.
		/// </summary>
		internal ModelImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{

		}

		/// <summary>
		/// Returns the application model.
		/// 
		/// <p>Example: 
		/// <br><code>v = model.app()</code>
		/// </p>
		/// </summary>
		/// <returns> an <code>AppModel</code> object </returns>
		public AppModel app()
		{
			// The cast is checked at run time. If the engine answers with an object of another
			// type, this throws InvalidCastException instead of returning a wrong object.
			return (AppModel) APIEngine.RunMethod(this, "app");
		}

		/// <summary>
		/// Returns all application features.
		/// 
		/// <p>Example: 
		/// <br><code>v = model.appFeature()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>AppFeature</code> objects </returns>		
		public AppFeatureList appFeature()
		{
			return (AppFeatureList) APIEngine.RunMethod(this, "appFeature");
		}

		/// <summary>
		/// Returns an application feature with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>v = model.appFeature('app3')</code>
		/// </p>
		/// </summary>
		/// <returns> the <code>AppFeature</code> object </returns>  
		public AppFeature appFeature(string tag)
		{
			// Arguments go to the engine as a flat array of pairs: a type code, then the value.
			// Code 0 always precedes a string in these files, so { 0, tag } passes one string.
			// Adding or reordering parameters means adding or reordering whole pairs, or the
			// engine would read a value as a type code.
			return (AppFeature) APIEngine.RunMethod(this, "appFeature", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns an alternative model of the base system.
		/// 
		/// <p>Example: 
		/// <br><code>m2 = model.baseSystem('s2')</code>
		/// </p>
		/// </summary>
		/// <returns> a new <code>Model</code> object </returns> 
		public Model baseSystem(string name)
		{
			// Returns a separate Model object bound to the named base system, not this instance.
			return (Model) APIEngine.RunMethod(this, "baseSystem", new object[] { (int)APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns all batch sweep nodes.
		/// 
		/// <p>Example: 
		/// <br><code>model.batch()</code>
		/// <br>Returns: A <code>BatchList</code> object.
		/// </p>
		/// </summary>
		/// <returns> a list of <code>BatchFeature</code> objects </returns> 
		public BatchList batch()
		{
			return (BatchList) APIEngine.RunMethod(this, "batch");
		}

		/// <summary>
		/// Returns the batch sweep node with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.batch('p1')</code>
		/// <br>Returns: A <code>BatchFeature</code> object.
		/// </p>
		/// </summary>
		/// <returns> a node of type <code>BatchFeature</code> </returns> 
		public BatchFeature batch(string tag)
		{
			return (BatchFeature) APIEngine.RunMethod(this, "batch", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all BEM features.
		/// </summary>
		/// <returns> a list of <code>BEMFeature</code> objects </returns> 
		public BEMFeatureList bem()
		{
			return (BEMFeatureList) APIEngine.RunMethod(this, "bem");
		}

		/// <summary>
		/// Returns the BEM feature with the tag <code>tag</code>.
		/// </summary>
		/// <returns> a <code>BEMFeature</code> object </returns> 
		public BEMFeature bem(string tag)
		{
			return (BEMFeature) APIEngine.RunMethod(this, "bem", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns the CAPE-OPEN node.
		/// 
		/// <p>Example: 
		/// <br><code>model.capeopen()</code>
		/// </p>
		/// </summary>
		/// <returns> a <code>CapeOpen</code> object </returns>
		public CapeOpen capeopen()
		{
			return (CapeOpen) APIEngine.RunMethod(this, "capeopen");
		}

		/// <summary>
		/// Returns all global coefficients.
		/// 
		/// <p>Example: 
		/// <br><code>model.coeff()</code>
		/// <br>Returns: A <code>CoeffList</code> object.
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Coeff</code> objects </returns>
		public CoeffList coeff()
		{
			return (CoeffList) APIEngine.RunMethod(this, "coeff");
		}

		/// <summary>
		/// Returns the global coefficient with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.coeff('c1')</code>
		/// <br>Returns: A <code>Coeff</code> object.
		/// </p>
		/// </summary>
		/// <returns> an object of type <code>Coeff</code> </returns> 
		public Coeff coeff(string tag)
		{
			return (Coeff) APIEngine.RunMethod(this, "coeff", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all components.
		/// 
		/// <p>Example: 
		/// <br><code>model.component()</code>
		/// <br>Returns: A <code>ModelNodeList</code>.
		/// </p>
		/// </summary>
		/// <returns> a list of <code>ModelNode</code> objects </returns>
		public ModelNodeList component()
		{
			return (ModelNodeList) APIEngine.RunMethod(this, "component");
		}

		/// <summary>
		/// Returns the component with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.component('comp1')</code>
		/// <br>Returns: A <code>ModelNode</code>.
		/// </p>
		/// </summary>
		/// <returns> a <code>ModelNode</code> object </returns>
		public ModelNode component(string tag)
		{
			return (ModelNode) APIEngine.RunMethod(this, "component", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all global constraints.
		/// 
		/// <p>Example: 
		/// <br><code>model.constr()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Constr</code> objects </returns>
		public ConstrList constr()
		{
			return (ConstrList) APIEngine.RunMethod(this, "constr");
		}

		/// <summary>
		/// Same lookup pattern as the other tag overloads: a single string pair with type code 0.
		/// </summary>
		public Constr constr(string tag)
		{
			return (Constr) APIEngine.RunMethod(this, "constr", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns the state of the disable updates setting.
		/// </summary>
		/// <returns> <code>true</code> or <code>false</code> </returns>
		public bool disableUpdates()
		{
			// Unboxing into bool throws if the engine returns null or a value that is not a boxed
			// bool. The same applies to every int, long and double return in these files.
			return (bool) APIEngine.RunMethod(this, "disableUpdates");
		}

		/// <summary>
		/// Sets the state <code>state</code> of the disable updates setting.
		/// </summary>
		/// <param name="state"> the new state </param>
		/// <returns> <code>true</code> or <code>false</code> </returns>
		public bool disableUpdates(bool state)
		{
			// Code 3 goes before a bool value, as in every bool argument in these files. The
			// engine's reply is unboxed into the returned bool.
			return (bool) APIEngine.RunMethod(this, "disableUpdates", new object[] { (int)APIConstants.PLBoolean, state });
		}

		/// <summary>
		/// Returns all model elements.
		/// 
		/// <p>Example: 
		/// <br><code>model.elem()</code>
		/// <br>Returns: A <code>ElemList</code> object.
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Element</code> objects </returns>
		public ElemList elem()
		{
			return (ElemList) APIEngine.RunMethod(this, "elem");
		}

		/// <summary>
		/// Returns the model element with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.elem('elem1')</code>
		/// <br>Returns: An <code>Element</code> object.
		/// </p>
		/// </summary>
		/// <returns> an element of type <code>Element</code> </returns>
		public Element elem(string tag)
		{
			return (Element) APIEngine.RunMethod(this, "elem", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all element sets.
		/// 
		/// <p>Example: 
		/// <br><code>model.elementSet()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>ElementSet</code> objects </returns>
		public ElementSetList elementSet()
		{
			return (ElementSetList) APIEngine.RunMethod(this, "elementSet");
		}

		/// <summary>
		/// Same lookup pattern as the other tag overloads: a single string pair with type code 0.
		/// </summary>
		public ElementSet elementSet(string tag)
		{
			return (ElementSet) APIEngine.RunMethod(this, "elementSet", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all fields.
		/// 
		/// <p>Example: 
		/// <br><code>model.field()</code>
		/// <br>Returns: A <code>FieldList</code> object.
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Field</code> objects </returns>
		public FieldList field()
		{
			return (FieldList) APIEngine.RunMethod(this, "field");
		}

		/// <summary>
		/// Returns the field with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>fld = model.field('fld1');</code>
		/// </p>
		/// </summary>
		/// <returns> an element of type <code>Field</code> with tag <code>tag</code> </returns>
		public Field field(string tag)
		{
			return (Field) APIEngine.RunMethod(this, "field", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all resources.
		/// 
		/// <p>Example: 
		/// <br><code>model.file()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>FileResource</code> objects </returns>
		public FileResourceList file()
		{
			return (FileResourceList) APIEngine.RunMethod(this, "file");
		}

		/// <summary>
		/// Returns the resource with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>fil = model.file('fil1');</code>
		/// </p>
		/// </summary>
		/// <returns> an element of type <code>FileResource</code> </returns>
		public FileResource file(string tag)
		{
			return (FileResource) APIEngine.RunMethod(this, "file", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Getter and setter share one engine method name. The overloads differ only in whether an
		/// argument array is sent.
		/// </summary>
		public string fontFamily()
		{
			return (string) APIEngine.RunMethod(this, "fontFamily");
		}

		public void fontFamily(string family)
		{
			// Code 0 marks the family name as a string. The engine's reply is discarded.
			APIEngine.RunMethod(this, "fontFamily", new object[] { (int)APIConstants.PLString, family });
		}

		public int fontSize()
		{
			// The reply is unboxed into int, so a reply of another numeric type, such as a boxed
			// long, throws rather than converting.
			return (int) APIEngine.RunMethod(this, "fontSize");
		}

		public void fontSize(int size)
		{
			// Code 5 goes before an int. It must match the C# int type of size, or the engine
			// would read the value with the wrong type.
			APIEngine.RunMethod(this, "fontSize", new object[] { (int)APIConstants.PLInt, size });
		}

		/// <summary>
		/// Returns all frames. 
		/// 
		/// <p>Example: 
		/// <br><code>model.frame()</code>
		/// <br>Returns: A <code>FrameList</code> object.
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Frame</code> objects </returns>
		public FrameList frame()
		{
			return (FrameList) APIEngine.RunMethod(this, "frame");
		}

		/// <summary>
		/// Returns the coordinate frame with tag <code>tag</code>.
		/// 
		/// </summary>
		/// <returns> an element of type <code>Frame</code> </returns>
		public Frame frame(string tag)
		{
			return (Frame) APIEngine.RunMethod(this, "frame", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns the RENNETOR version used to build this configuration.
		/// </summary>
		/// <returns> the RENNETOR version of the model as a string </returns>
		public string getRennetorVersion()
		{
			return (string) APIEngine.RunMethod(this, "getRennetorVersion");
		}

		/// <summary>
		/// Returns the expected computation time for this model.
		/// </summary>
		/// <returns> Expected Time Text </returns>
		public string getExpectedComputationTime()
		{
			return (string) APIEngine.RunMethod(this, "getExpectedComputationTime");
		}

		/// <summary>
		/// Returns the file path of the current model.
		/// </summary>
		/// <returns> the file path of the current model. </returns>
		public string getFilePath()
		{
			return (string) APIEngine.RunMethod(this, "getFilePath");
		}

		/// <summary>
		/// Returns the last computation time measured in milli seconds.
		/// </summary>
		/// <returns> Duration in millliseconds. </returns>
		public long getLastComputationTime()
		{
			// The reply is unboxed into long, matching the setter, which sends its value with code
			// 11.
			return (long) APIEngine.RunMethod(this, "getLastComputationTime");
		}

		/// <summary>
		/// Returns the last computation time measured using duration object.
		/// </summary>
		/// <param name="format"> format format for ISO 8601 duration object </param>
		/// <returns> Duration Object. </returns>
		public string getLastComputationTime(string format)
		{
			// Same engine method as the parameterless overload. Passing a format string makes the
			// engine return text rather than a number.
			return (string) APIEngine.RunMethod(this, "getLastComputationTime", new object[] { (int)APIConstants.PLString, format });
		}

		/// <summary>
		/// Returns the model thumbnail</summary>
		/// <returns> the path to thumbnail image </returns>
		public string getThumbnail()
		{
			return (string) APIEngine.RunMethod(this, "getThumbnail");
		}

		/// <summary>
		/// Returns list of products with which current model has been configured.
		/// </summary>
		/// <returns> a vector of strings containing the used product names </returns>
		public string[] getUsedProducts()
		{
			// Cast straight to string[], so the engine must reply with a string array. A list of
			// another kind throws.
			return (string[]) APIEngine.RunMethod(this, "getUsedProducts");
		}

		/// <summary>
		/// Returns all group nodes.
		/// 
		/// <p>Example: 
		/// <br><code>model.group()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Group</code> objects </returns>
		public GroupList group()
		{
			return (GroupList) APIEngine.RunMethod(this, "group");
		}

		/// <summary>
		/// Returns the group node with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.group('grp1')</code>
		/// </p>
		/// </summary>
		/// <returns> a node of type <code>Group</code> </returns>
		public Group group(string tag)
		{
			return (Group) APIEngine.RunMethod(this, "group", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns the history.
		/// 
		/// <p>Example: 
		/// <br><code>m.hist()</code>
		/// <br>Returns: A <code>History</code> object.
		/// </p>
		/// </summary>
		/// <returns> a <code>History</code> object </returns>
		public History hist()
		{
			return (History) APIEngine.RunMethod(this, "hist");
		}

		/// <summary>
		/// Returns all initial values.
		/// 
		/// <p>Example: 
		/// <br><code>model.init()</code>
		/// <br>Returns: A <code>InitList</code> object.
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Init</code> objects </returns>
		public InitList init()
		{
			return (InitList) APIEngine.RunMethod(this, "init");
		}

		/// <summary>
		/// Returns the initial value with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.init('i1')</code>
		/// <br>Returns: An <code>Init</code> object.
		/// </p>
		/// </summary>
		/// <returns> an element of type <code>Init</code> </returns>
		public Init init(string tag)
		{
			return (Init) APIEngine.RunMethod(this, "init", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all numerical integration points.
		/// 
		/// <p>Example: 
		/// <br><code>model.intRule()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>IntRule</code> objects </returns>
		public IntRuleList intRule()
		{
			return (IntRuleList) APIEngine.RunMethod(this, "intRule");
		}

		/// <summary>
		/// Returns the model numerical integration points with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>ip = model.intRule('intrule1');</code>
		/// <br>Returns: An element of type <code>IntRule</code>.
		/// </p>
		/// </summary>
		/// <returns> an object of type <code>IntRule</code> </returns>
		public IntRule intRule(string tag)
		{
			return (IntRule) APIEngine.RunMethod(this, "intRule", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns <code>true</code> if the model is read-only.
		/// </summary>
		/// <returns> <code>true</code> if the model is read-only </returns>
		public bool isReadOnly()
		{
			return (bool) APIEngine.RunMethod(this, "isReadOnly");
		}

		/// <summary>
		/// Returns the model data.
		/// 
		/// <p>Example: 
		/// <br><code>model.modelData();</code>
		/// </p>
		/// </summary>
		/// <returns> the model data as an object of type <code>AppFeature</code> </returns>
		public AppFeature modelData()
		{
			// The model data comes back typed as AppFeature, the same type as the elements
			// returned by appFeature(tag).
			return (AppFeature) APIEngine.RunMethod(this, "modelData");
		}

		/// <summary>
		/// Returns all model.component objects.
		/// 
		/// <p>Example: 
		/// <br><code>model.modelNode()</code>
		/// <br>Returns: A <code>ModelNodeList</code> object.
		/// </p>
		/// </summary>
		/// <returns> a list of <code>ModelNode</code> objects </returns>
		public ModelNodeList modelNode()
		{
			// Shares its return type with component(), but calls the separate engine method
			// "modelNode".
			return (ModelNodeList) APIEngine.RunMethod(this, "modelNode");
		}

		/// <summary>
		/// Returns one model.component object specified with the tag tag.
		/// 
		/// <p>Example: 
		/// <br><code>model.modelNode('comp1')</code>
		/// <br>Returns: A <code>ModelNode</code> object.
		/// </p>
		/// </summary>
		/// <returns> a node of type <code>ModelNode</code> </returns>
		public ModelNode modelNode(string tag)
		{
			return (ModelNode) APIEngine.RunMethod(this, "modelNode", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns the model path.
		/// 
		/// <p>Example: 
		/// <br><code>p = model.modelPath</code>
		/// </p>
		/// </summary>
		/// <returns> a string containing the model path </returns>
		public string modelPath()
		{
			return (string) APIEngine.RunMethod(this, "modelPath");
		}

		/// <summary>
		/// Sets the model path.
		/// 
		/// <p>Example: 
		/// <br><code>model.modelPath('entities/category/folder/model.m')</code>
		/// </p>
		/// </summary>
		/// <param name="path"> the path of the model to match </param>
		public void modelPath(string path)
		{
			// The path is sent unchanged as a string. No check is made on this side.
			APIEngine.RunMethod(this, "modelPath", new object[] { (int)APIConstants.PLString, path });
		}

		/// <summary>
		/// Returns all differential equations.
		/// 
		/// <p>Example: 
		/// <br><code>model.ode()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Ode</code> objects </returns>
		public OdeList ode()
		{
			return (OdeList) APIEngine.RunMethod(this, "ode");
		}

		/// <summary>
		/// Returns the differential equation with the tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.ode('ode1')</code>
		/// </p>
		/// </summary>
		/// <returns> a node of type <code>Ode</code> </returns>
		public Ode ode(string tag)
		{
			return (Ode) APIEngine.RunMethod(this, "ode", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns an optimization sequence.
		/// 
		/// <p>Example: 
		/// <br><code>m.opt()</code> 
		/// </p>
		/// </summary>
		/// <returns> a <code>OptSequence</code> object </returns>
		public OptSequence opt()
		{
			return (OptSequence) APIEngine.RunMethod(this, "opt");
		}

		/// <summary>
		/// Returns the model parameters.
		/// 
		/// <p>Example: 
		/// <br><code>model.param()</code>
		/// </p>
		/// </summary>
		/// <returns> a <code>ModelParam</code> object </returns>
		public ModelParam param()
		{
			return (ModelParam) APIEngine.RunMethod(this, "param");
		}

		/// <summary>
		/// Returns all reduced models.
		/// 
		/// <p>Example: 
		/// <br><code>model.reduced()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>ReducedModel</code> objects </returns>
		public ReducedModelList reduced()
		{
			return (ReducedModelList) APIEngine.RunMethod(this, "reduced");
		}

		/// <summary>
		/// Returns the reduced model with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.reduced('rm1')</code>
		/// </p>
		/// </summary>
		/// <returns> an object of type <code>ReducedModel</code> </returns>
		public ReducedModel reduced(string tag)
		{
			return (ReducedModel) APIEngine.RunMethod(this, "reduced", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Resets the history.
		/// 
		/// <p>Example: 
		/// <br><code>m.resetHist()</code>
		/// </p>
		/// </summary>
		public void resetHist()
		{
			APIEngine.RunMethod(this, "resetHist");
		}

		/// <summary>
		/// Returns all result sets for the model.
		/// 
		/// <p>Example: 
		/// <br><code>model.result()</code>
		/// <br>Returns: A <code>Results</code> object.
		/// </p>
		/// </summary>
		/// <returns> a <code>Results</code> object </returns>
		public Results result()
		{
			return (Results) APIEngine.RunMethod(this, "result");
		}

		/// <summary>
		/// Returns the result set with the tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.result('dset1');</code>
		/// <br>Returns: A <code>ResultFeature</code> object.
		/// </p>
		/// </summary>
		/// <returns> a <code>ResultFeature</code> object </returns>
		public ResultFeature result(string tag)
		{
			return (ResultFeature) APIEngine.RunMethod(this, "result", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Saves a model.
		/// 
		/// <p>Example: 
		/// <br><code>model.save();</code>
		/// </p>
		/// </summary>
		public void save()
		{
			APIEngine.RunMethod(this, "save");
		}

		/// <summary>
		/// Saves a model under the filename <code>filename</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.save('model1.mph');</code>
		/// </p>
		/// </summary>
		/// <param name="filename"> the name of the file to match </param>
		public void save(string filename)
		{
			// One string pair. The engine's reply is discarded.
			APIEngine.RunMethod(this, "save", new object[] { (int)APIConstants.PLString, filename });
		}

		/// <summary>
		/// Saves a model under the file name <code>filename</code> using the format <code>type</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.save('C:/model4.mph','mph');</code>
		/// </p>
		/// </summary>
		/// <param name="filename"> the name of the file to match </param>
		/// <param name="type"> the type of the format to match </param>
		public void save(string filename, string type)
		{
			// Two string pairs in the order filename, then type. Swapping them would send the
			// format as the filename.
			APIEngine.RunMethod(this, "save", new object[] { (int)APIConstants.PLString, filename, (int)APIConstants.PLString, type });
		}

		/// <summary>
		/// Returns all save points.
		/// 
		/// <p>Example: 
		/// <br><code>model.savePoint()</code> 
		/// </p>
		/// </summary>
		/// <returns> a list of <code>SavePointData</code> objects </returns>
		public SavePointDataList savePoint()
		{
			return (SavePointDataList) APIEngine.RunMethod(this, "savePoint");
		}

		/// <summary>
		/// Returns the save point with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.savePoint('sv1')</code>
		/// </p>
		/// </summary>
		/// <returns> a node of type <code>SavePointData</code> </returns>
		public SavePointData savePoint(string tag)
		{
			return (SavePointData) APIEngine.RunMethod(this, "savePoint", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Sets the expected computation time for this model.
		/// </summary>
		/// <param name="text"> Expected computation time in text.  </param>
		public void setExpectedComputationTime(string text)
		{
			APIEngine.RunMethod(this, "setExpectedComputationTime", new object[] { (int)APIConstants.PLString, text });
		}

		/// <summary>
		/// Sets the last computation time for a model.
		/// </summary>
		/// <param name="timeInMs"> Time of the last computation measured in milliseconds. </param>
		public void setLastComputationTime(long timeInMs)
		{
			// Code 11 goes before a long, so timeInMs stays 64-bit on its way to the engine.
			APIEngine.RunMethod(this, "setLastComputationTime", new object[] { Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_LONG, timeInMs });
		}

		/// <summary>
		/// Sets the model thumbnail</summary>
		/// <param name="thumbnailPath">  the path to thumbnail image       </param>
		public void setThumbnail(string thumbnailPath)
		{
			APIEngine.RunMethod(this, "setThumbnail", new object[] { (int)APIConstants.PLString, thumbnailPath });
		}

		/// <summary>
		/// Returns all geometry operations.
		/// 
		/// <p>Example: 
		/// <br><code>model.shape()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Shape</code> objects </returns>
		public ShapeList shape()
		{
			return (ShapeList) APIEngine.RunMethod(this, "shape");
		}

		/// <summary>
		/// Returns the geometry operation with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.shape('solid1')</code>
		/// </p>
		/// </summary>
		/// <returns> a node of type <code>Shape</code> </returns>
		public Shape shape(string tag)
		{
			return (Shape) APIEngine.RunMethod(this, "shape", new object[] { (int)APIConstants.PLString, tag });
		}

		public object shortcutTarget(string shortcut)
		{
			// Returned uncast as object, since the target's type depends on the shortcut. The
			// caller must cast it.
			return APIEngine.RunMethod(this, "shortcutTarget", new object[] { (int)APIConstants.PLString, shortcut });
		}

		/// <summary>
		/// Returns all solvers.
		/// </summary>
		/// <returns> a list of objects </returns>
		public SolverSequenceList sol()
		{
			// Engine method "sol" yields solver sequences. The tag overload below selects one of
			// them.
			return (SolverSequenceList) APIEngine.RunMethod(this, "sol");
		}

		/// <summary>
		/// Returns the solver with tag <code>tag</code>.
		/// </summary>
		/// <returns> an object of type <code>SolverSequence</code> </returns>
		public SolverSequence sol(string tag)
		{
			return (SolverSequence) APIEngine.RunMethod(this, "sol", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all events nodes.
		/// </summary>
		/// <returns> a list of <code>Event</code> objects </returns>
		public EventList solverEvent()
		{
			return (EventList) APIEngine.RunMethod(this, "solverEvent");
		}

		/// <summary>
		/// Returns the events node with the tag <code>tag</code>.
		/// </summary>
		/// <returns> a node of type <code>Event</code> </returns>
		public Event solverEvent(string tag)
		{
			return (Event) APIEngine.RunMethod(this, "solverEvent", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all studies.
		/// 
		/// <p>Example: 
		/// <br><code>model.study()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Study</code> objects </returns>
		public StudyList study()
		{
			return (StudyList) APIEngine.RunMethod(this, "study");
		}

		/// <summary>
		/// Returns the study with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.study('statSt1')</code>
		/// </p>
		/// </summary>
		/// <returns> an object of type <code>Study</code> </returns>
		public Study study(string tag)
		{
			return (Study) APIEngine.RunMethod(this, "study", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all unit systems.
		/// 
		/// <p>Example: 
		/// <br><code>model.unitSystem()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>UnitSystem</code> objects </returns>
		public UnitSystemList unitSystem()
		{
			return (UnitSystemList) APIEngine.RunMethod(this, "unitSystem");
		}

		/// <summary>
		/// Returns the unit systems with the tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.unitSystem('us')</code>
		/// </p>
		/// </summary>
		/// <returns> a node of type <code>UnitSystem</code> </returns>
		public UnitSystem unitSystem(string tag)
		{
			return (UnitSystem) APIEngine.RunMethod(this, "unitSystem", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// Returns all constraint settings.
		/// 
		/// <p>Example: 
		/// <br><code>model.weak()</code>
		/// </p>
		/// </summary>
		/// <returns> a list of <code>Weak</code> objects </returns>
		public WeakList weak()
		{
			return (WeakList) APIEngine.RunMethod(this, "weak");
		}

		/// <summary>
		/// Returns the constraint setting with tag <code>tag</code>.
		/// 
		/// <p>Example: 
		/// <br><code>model.weak('weakconstr1')</code>
		/// </p>
		/// </summary>
		/// <returns> a node of type <code>Weak</code> </returns>
		public Weak weak(string tag)
		{
			return (Weak) APIEngine.RunMethod(this, "weak", new object[] { (int)APIConstants.PLString, tag });
		}
	}
}
