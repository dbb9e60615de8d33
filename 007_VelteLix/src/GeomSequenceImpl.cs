/*
 * Exposes a geometry sequence through name-based engine calls. Each method sends this wrapper, a
 * method name and an array of alternating type tags and values to Engine.APIEngine.RunMethod, then
 * casts the reply. Many names come as a pair: a getter with no arguments and a setter taking one
 * value. Setters such as lengthUnit return a GeomSequence for chaining, while absRepairTol,
 * repairTol, repairTolType and filename return void. Other calls return wrappers for features,
 * selections, objects, parameters and measurements, or act on named objects given as string
 * arrays. No fields are held here, so every value is read from the engine at call time.
 */
namespace VelteLix
{
	/// <summary>	
	/// Implementation of object GeomSequence   
	/// </summary>
	public class GeomSequenceImpl : GeomContainerImpl, GeomSequence 
	{
				/// <summary>
				/// Internal, so only this assembly constructs sequences; all three identifiers pass
				/// unchanged to the GeomContainerImpl base.
				/// </summary>
				internal GeomSequenceImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
		public double absRepairTol()
		{
			    // The reply is unboxed straight to double, so the engine must return a boxed
			    // double; a boxed int or float throws InvalidCastException, and null throws
			    // NullReferenceException.
			    return (double)Engine.APIEngine.RunMethod(this, "absRepairTol", new object[]{});
		}
		/// <summary>
		/// Setter sent under the same engine name as the getter above; any reply is discarded,
		/// unlike chaining setters such as angularUnit.
		/// </summary>
		public void absRepairTol(double absrepairtol)
		{
			    GeomSequenceImpl _this = this;
						string _method = "absRepairTol";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLDouble, absrepairtol};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string angularUnit()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "angularUnit", new object[]{});
		}
		/// <summary>
		/// Returns the engine's reply cast to GeomSequence, so settings can be chained, as in
		/// seq.lengthUnit(u).angularUnit(a).
		/// </summary>
		public GeomSequence angularUnit(string angularUnit)
		{
			    GeomSequenceImpl _this = this;
						string _method = "angularUnit";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, angularUnit};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string autoRebuild()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "autoRebuild", new object[]{});
		}
		public GeomSequence autoRebuild(string auto)
		{
			    GeomSequenceImpl _this = this;
						string _method = "autoRebuild";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, auto};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// The flag goes as PLBoolean; isAxisymmetric below reads the state back and unboxes it to
		/// bool.
		/// </summary>
		public GeomSequence axisymmetric(bool isaxi)
		{
			    GeomSequenceImpl _this = this;
						string _method = "axisymmetric";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLBoolean, isaxi};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string commentsInFile()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "commentsInFile", new object[]{});
		}
		/// <summary>
		/// Tag and type go as two PLString entries, tag first; the reply is cast to GeomFeature, so
		/// any returned wrapper that implements that interface passes.
		/// </summary>
		public GeomFeature create(string tag, string type)
		{
			    GeomSequenceImpl _this = this;
						string _method = "create";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type};
						return (GeomFeature)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string current()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "current", new object[]{});
		}
		public string dateModifiedInFile()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "dateModifiedInFile", new object[]{});
		}
		public GeomDefeature defeaturing(string tag)
		{
			    GeomSequenceImpl _this = this;
						string _method = "defeaturing";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag};
						return (GeomDefeature)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// obj is not params, so callers must build a string array; it goes as one PLStringVector
		/// entry.
		/// </summary>
		public void delete(string[] obj)
		{
			    GeomSequenceImpl _this = this;
						string _method = "delete";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, obj};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// Without arguments, export returns a GeomExport wrapper from the engine; the overload
		/// below sends a file name and returns a string instead.
		/// </summary>
		public GeomExport export()
		{
			    return (GeomExport)Engine.APIEngine.RunMethod(this, "export", new object[]{});
		}
		public string export(string filename)
		{
			    GeomSequenceImpl _this = this;
						string _method = "export";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, filename};
						return (string)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// Same packing as export(string), sent under a different method name.
		/// </summary>
		public string exportFinal(string filename)
		{
			    GeomSequenceImpl _this = this;
						string _method = "exportFinal";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, filename};
						return (string)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// feature() returns the whole GeomFeatureList, while feature(fTag) sends the tag as
		/// PLString and returns one GeomFeature.
		/// </summary>
		public GeomFeatureList feature()
		{
			    return (GeomFeatureList)Engine.APIEngine.RunMethod(this, "feature", new object[]{});
		}
		public GeomFeature feature(string fTag)
		{
			    GeomSequenceImpl _this = this;
						string _method = "feature";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, fTag};
						return (GeomFeature)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string filename()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "filename", new object[]{});
		}
		/// <summary>
		/// As with repairTol, this setter returns nothing, so it cannot be chained.
		/// </summary>
		public void filename(string filename)
		{
			    GeomSequenceImpl _this = this;
						string _method = "filename";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, filename};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string geomRep()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "geomRep", new object[]{});
		}
		public GeomSequence geomRep(string geomrep)
		{
			    GeomSequenceImpl _this = this;
						string _method = "geomRep";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, geomrep};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// Read-only here; no overload in this class sets the scale factor.
		/// </summary>
		public double geomScaleFactor()
		{
			    return (double)Engine.APIEngine.RunMethod(this, "geomScaleFactor", new object[]{});
		}
		public ModelParam inputParam()
		{
			    return (ModelParam)Engine.APIEngine.RunMethod(this, "inputParam", new object[]{});
		}
		/// <summary>
		/// Both arguments are PLString entries, filename then sequencename; insertSequence below
		/// uses the same two-string packing with a model tag first.
		/// </summary>
		public void insertFile(string filename, string sequencename)
		{
			    GeomSequenceImpl _this = this;
						string _method = "insertFile";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, filename, (int)VelteLix.Engine.APIConstants.PLString, sequencename};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public void insertSequence(string modeltag, string sequencename)
		{
			    GeomSequenceImpl _this = this;
						string _method = "insertSequence";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, modeltag, (int)VelteLix.Engine.APIConstants.PLString, sequencename};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// Unboxing to bool means a null reply throws NullReferenceException rather than reading as
		/// false.
		/// </summary>
		public bool isAxisymmetric()
		{
			    return (bool)Engine.APIEngine.RunMethod(this, "isAxisymmetric", new object[]{});
		}
		public string labelInFile()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "labelInFile", new object[]{});
		}
		public string lengthUnit()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "lengthUnit", new object[]{});
		}
		public GeomSequence lengthUnit(string lengthUnit)
		{
			    GeomSequenceImpl _this = this;
						string _method = "lengthUnit";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, lengthUnit};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// linked and loaded both unbox the reply to bool; relink and reload below send no
		/// arguments and ignore any reply.
		/// </summary>
		public bool linked()
		{
			    return (bool)Engine.APIEngine.RunMethod(this, "linked", new object[]{});
		}
		public bool loaded()
		{
			    return (bool)Engine.APIEngine.RunMethod(this, "loaded", new object[]{});
		}
		public ModelParam localParam()
		{
			    return (ModelParam)Engine.APIEngine.RunMethod(this, "localParam", new object[]{});
		}
		public GeomMeasure measure()
		{
			    return (GeomMeasure)Engine.APIEngine.RunMethod(this, "measure", new object[]{});
		}
		public GeomMeasureFinal measureFinal()
		{
			    return (GeomMeasureFinal)Engine.APIEngine.RunMethod(this, "measureFinal", new object[]{});
		}
		/// <summary>
		/// Sends {PLStringVector, obj, PLDoubleVector, dist}; both arrays go as given, with no
		/// length check in this method.
		/// </summary>
		public void move(string[] obj, double[] dist)
		{
			    GeomSequenceImpl _this = this;
						string _method = "move";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, obj, (int)VelteLix.Engine.APIConstants.PLDoubleVector, dist};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// Looks up one object by name and casts the reply to GeomObject; objectNames lists the
		/// names the engine reports.
		/// </summary>
		public GeomObject obj(string name)
		{
			    GeomSequenceImpl _this = this;
						string _method = "obj";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, name};
						return (GeomObject)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string[] objectNames()
		{
			    return (string[])Engine.APIEngine.RunMethod(this, "objectNames", new object[]{});
		}
		public bool partVariant()
		{
			    return (bool)Engine.APIEngine.RunMethod(this, "partVariant", new object[]{});
		}
		public GeomSequence partVariant(bool isPartVariant)
		{
			    GeomSequenceImpl _this = this;
						string _method = "partVariant";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLBoolean, isPartVariant};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string[] problems()
		{
			    return (string[])Engine.APIEngine.RunMethod(this, "problems", new object[]{});
		}
		public void relink()
		{
			    Engine.APIEngine.RunMethod(this, "relink", new object[]{});
		}
		public void reload()
		{
			    Engine.APIEngine.RunMethod(this, "reload", new object[]{});
		}
		public double repairTol()
		{
			    return (double)Engine.APIEngine.RunMethod(this, "repairTol", new object[]{});
		}
		public void repairTol(double repairtol)
		{
			    GeomSequenceImpl _this = this;
						string _method = "repairTol";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLDouble, repairtol};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string repairTolType()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "repairTolType", new object[]{});
		}
		public void repairTolType(string repairtoltype)
		{
			    GeomSequenceImpl _this = this;
						string _method = "repairTolType";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, repairtoltype};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// run() discards the reply, while run(fTag), runAll, runCurrent and runPre return the
		/// engine's GeomSequence; run(fTag) and runPre share the same one-string packing and differ
		/// only in method name.
		/// </summary>
		public void run()
		{
			    Engine.APIEngine.RunMethod(this, "run", new object[]{});
		}
		public GeomSequence run(string fTag)
		{
			    GeomSequenceImpl _this = this;
						string _method = "run";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, fTag};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomSequence runAll()
		{
			    return (GeomSequence)Engine.APIEngine.RunMethod(this, "runAll", new object[]{});
		}
		public GeomSequence runCurrent()
		{
			    return (GeomSequence)Engine.APIEngine.RunMethod(this, "runCurrent", new object[]{});
		}
		public GeomSequence runPre(string fTag)
		{
			    GeomSequenceImpl _this = this;
						string _method = "runPre";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, fTag};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// A single factor goes as PLDouble, while the overload below sends a vector of factors as
		/// PLDoubleVector; both send obj first and center last as PLDoubleVector. For example,
		/// scale(new[]{"blk1"}, 2.0, new[]{0.0, 0.0}) sends {PLStringVector, ["blk1"], PLDouble,
		/// 2.0, PLDoubleVector, [0, 0]}.
		/// </summary>
		public void scale(string[] obj, double factor,double[] center)
		{
			    GeomSequenceImpl _this = this;
						string _method = "scale";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, obj, (int)VelteLix.Engine.APIConstants.PLDouble, factor, (int)VelteLix.Engine.APIConstants.PLDoubleVector, center};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public void scale(string[] obj, double[] factor,double[] center)
		{
			    GeomSequenceImpl _this = this;
						string _method = "scale";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, obj, (int)VelteLix.Engine.APIConstants.PLDoubleVector, factor, (int)VelteLix.Engine.APIConstants.PLDoubleVector, center};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public bool scaleUnitValue()
		{
			    return (bool)Engine.APIEngine.RunMethod(this, "scaleUnitValue", new object[]{});
		}
		public GeomSequence scaleUnitValue(bool scale)
		{
			    GeomSequenceImpl _this = this;
						string _method = "scaleUnitValue";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLBoolean, scale};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// selection() returns the GeomObjectSelectionFeatureList, the list type whose create sends
		/// a tag and a type; selection(selTag) returns one feature by tag.
		/// </summary>
		public GeomObjectSelectionFeatureList selection()
		{
			    return (GeomObjectSelectionFeatureList)Engine.APIEngine.RunMethod(this, "selection", new object[]{});
		}
		public GeomObjectSelectionFeature selection(string selTag)
		{
			    GeomSequenceImpl _this = this;
						string _method = "selection";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, selTag};
						return (GeomObjectSelectionFeature)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// The file name is sent as a single PLString and any reply is dropped.
		/// </summary>
		public void setGeom(string fileName)
		{
			    GeomSequenceImpl _this = this;
						string _method = "setGeom";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, fileName};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// The part instance tag goes as PLString and the reply is cast to GeomSequence, so a null
		/// reply passes the cast unchanged.
		/// </summary>
		public GeomSequence stepInto(string partInstanceTag)
		{
			    GeomSequenceImpl _this = this;
						string _method = "stepInto";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, partInstanceTag};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string tagInFile()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "tagInFile", new object[]{});
		}
		/// <summary>
		/// Setter counterpart of tagInFile(), returning the engine's GeomSequence; the other
		/// readers ending in InFile have no setter here.
		/// </summary>
		public GeomSequence tagInFile(string tag)
		{
			    GeomSequenceImpl _this = this;
						string _method = "tagInFile";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag};
						return (GeomSequence)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string versionInFile()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "versionInFile", new object[]{});
		}
	}
}
