/*
 * Forwards group-selection operations to the engine by name. Each method packs its arguments into
 * an object array of alternating type tag and value. It passes that array, this instance and a
 * method name to Engine.APIEngine.RunMethod, then casts the reply to the declared type. The class
 * holds no fields of its own; the identifiers given to the constructor go straight to the base
 * class. Calls that change the selection return a GeomObjectGroupSelection from the engine, so
 * they can be chained, while group, groupEntities, groupNames, groupObject and size read results
 * back.
 */
namespace VelteLix
{
	public class GeomObjectGroupSelectionImpl : GeomObjectSelectionImpl, GeomObjectGroupSelection 
	{
		/// <summary>
		/// Internal, so only code in this assembly creates the wrapper; all three identifiers pass
		/// unchanged to the base constructor and nothing else is stored.
		/// </summary>
		internal GeomObjectGroupSelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
		/// <summary>
		/// With no arguments, oname is an empty string array, sent as one PLStringVector entry;
		/// add("a", "b") sends {PLStringVector, ["a", "b"]}.
		/// </summary>
		public GeomObjectGroupSelection add(params string[] oname)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "add";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, oname};
						// The engine's reply is cast to the interface; a reply of another type
						// throws InvalidCastException here, while null passes through.
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// Takes a ready-made array, so the parameter list is {PLString, oname, PLIntVector,
		/// entities}; an explicit int[] second argument binds here, because the params overload
		/// below needs an int second.
		/// </summary>
		public GeomObjectGroupSelection add(string oname, int[] entities)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "add";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname, (int)VelteLix.Engine.APIConstants.PLIntVector, entities};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// Needs at least one entity: add("b1", 3, 4, 5) sends PLString "b1", PLInt 3 and
		/// PLIntVector {4, 5}, and add("b1", 3) sends an empty PLIntVector. The engine therefore
		/// gets the first entity apart from the rest, under the same method name as the other add
		/// overloads.
		/// </summary>
		public GeomObjectGroupSelection add(string oname, int entity, params int[] entities)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "add";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname, (int)VelteLix.Engine.APIConstants.PLInt, entity, (int)VelteLix.Engine.APIConstants.PLIntVector, entities};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection addGroup(params int[] details)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "addGroup";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLIntVector, details};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection all(string oname)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "all";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection clear(string oname)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "clear";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public int[] group()
		{
			    // Parameterless queries pass an empty parameter array; the reply is cast to int[],
			    // so a null from the engine comes back as null.
			    return (int[])Engine.APIEngine.RunMethod(this, "group", new object[]{});
		}
		public int[] groupEntities(int detail)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "groupEntities";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLInt, detail};
						return (int[])Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string[] groupNames()
		{
			    return (string[])Engine.APIEngine.RunMethod(this, "groupNames", new object[]{});
		}
		public string groupObject(int detail)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "groupObject";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLInt, detail};
						return (string)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection init()
		{
			    return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(this, "init", new object[]{});
		}
		/// <summary>
		/// Sends one PLInt entry, whereas init() above sends no arguments at all, so the engine
		/// gets the same method name with a different parameter list.
		/// </summary>
		public GeomObjectGroupSelection init(int dim)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "init";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLInt, dim};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// The three remove overloads pack their arguments exactly as the add overloads do and
		/// differ only in the method name sent.
		/// </summary>
		public GeomObjectGroupSelection remove(params string[] oname)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "remove";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, oname};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection remove(string oname, int[] entities)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "remove";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname, (int)VelteLix.Engine.APIConstants.PLIntVector, entities};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection remove(string oname, int entity, params int[] entities)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "remove";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname, (int)VelteLix.Engine.APIConstants.PLInt, entity, (int)VelteLix.Engine.APIConstants.PLIntVector, entities};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection removeGroup(params int[] details)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "removeGroup";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLIntVector, details};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection set(params string[] oname)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "set";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, oname};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// set("a", 1) binds to this overload rather than the params one below, because C# prefers
		/// the form that needs no expansion. It sends {PLString, "a", PLInt, 1} with no vector
		/// entry, while set("a", 1, 2) also sends PLIntVector {2}.
		/// </summary>
		public GeomObjectGroupSelection set(string oname, int entity)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "set";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname, (int)VelteLix.Engine.APIConstants.PLInt, entity};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection set(string oname, int[] entities)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "set";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname, (int)VelteLix.Engine.APIConstants.PLIntVector, entities};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection set(string oname, int entity, params int[] entities)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "set";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, oname, (int)VelteLix.Engine.APIConstants.PLInt, entity, (int)VelteLix.Engine.APIConstants.PLIntVector, entities};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public GeomObjectGroupSelection setGroup(params int[] details)
		{
			    GeomObjectGroupSelectionImpl _this = this;
						string _method = "setGroup";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLIntVector, details};
						return (GeomObjectGroupSelection)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public int size()
		{
			    // The reply is unboxed to int, so a null from the engine throws
			    // NullReferenceException instead of returning zero.
			    return (int)Engine.APIEngine.RunMethod(this, "size", new object[]{});
		}
	}
}
