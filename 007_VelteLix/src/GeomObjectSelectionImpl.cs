// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class GeomObjectSelectionImpl : AbstractSelectionImpl, GeomObjectSelection {
    internal GeomObjectSelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public GeomObjectSelection add(params string[] onames) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "add", (Object) (int)APIConstants.PLStringVector, (Object) onames);
    }
    
    public GeomObjectSelection add(string oname, int[] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "add", (Object) (int)APIConstants.PLString, (Object) oname, (Object) (int)APIConstants.PLIntVector, (Object) entities);
    }
    
    public GeomObjectSelection add(string[] oname, int[][] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "add", (Object) (int)APIConstants.PLStringVector, (Object) oname, (Object) (int)APIConstants.PLIntMatrix, (Object) entities);
    }
    
    public GeomObjectSelection add(string oname, int entity, params int[] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "add", (Object) (int)APIConstants.PLString, (Object) oname, (Object) (int)APIConstants.PLInt, (Object) entity, (Object) (int)APIConstants.PLIntVector, (Object) entities);
    }
    
    public GeomObjectSelection all(string oname) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "all", (Object) (int)APIConstants.PLString, (Object) oname);
    }
    
    public GeomObjectSelection all(string[] onames) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "all", (Object) (int)APIConstants.PLStringVector, (Object) onames);
    }
    
    public GeomObjectSelection clear(string oname) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "clear", (Object) (int)APIConstants.PLString, (Object) oname);
    }
    
    public GeomObjectSelection clear(string[] onames) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "clear", (Object) (int)APIConstants.PLStringVector, (Object) onames);
    }
    
    public int[] entities(string oname, int dim) {
      return (int[]) APIEngine.RunMethod(this, "entities", (Object) (int)APIConstants.PLString, (Object) oname, (Object) (int)APIConstants.PLInt, (Object) dim);
    }

    public GeomObjectSelection init() {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "init");
    }

    public GeomObjectSelection init(int dim) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "init", (Object) (int)APIConstants.PLInt, (Object) dim);
    }
    
    public string named() {
      return (string) APIEngine.RunMethod(this, "named");
    }
    
    public GeomObjectSelection named(string selTag) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "named", (Object) (int)APIConstants.PLString, (Object) selTag);
    }
    
    public string[] objects() {
      return (string[]) APIEngine.RunMethod(this, "objects");
    }
    
    public GeomObjectSelection remove(params string[] onames) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "remove", (Object) (int)APIConstants.PLStringVector, (Object) onames);
    }
    
    public GeomObjectSelection remove(string oname, int[] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "remove", (Object) (int)APIConstants.PLString, (Object) oname, (Object) (int)APIConstants.PLIntVector, (Object) entities);
    }
    
    public GeomObjectSelection remove(string[] onames, int[][] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "remove", (Object) (int)APIConstants.PLStringVector, (Object) onames, (Object) (int)APIConstants.PLIntMatrix, (Object) entities);
    }
    
    public GeomObjectSelection remove(string oname, int entity, params int[] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "remove", (Object) (int)APIConstants.PLString, (Object) oname, (Object) (int)APIConstants.PLInt, (Object) entity, (Object) (int)APIConstants.PLIntVector, (Object) entities);
    }
    
    public GeomObjectSelection set(params string[] onames) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLStringVector, (Object) onames);
    }
    
    public GeomObjectSelection set(string oname, int entity) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) oname, (Object) (int)APIConstants.PLInt, (Object) entity);
    }
    
    public GeomObjectSelection set(string oname, int[] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) oname, (Object) (int)APIConstants.PLIntVector, (Object) entities);
    }
    
    public GeomObjectSelection set(string[] onames, int[][] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLStringVector, (Object) onames, (Object) (int)APIConstants.PLIntMatrix, (Object) entities);
    }
    
    public GeomObjectSelection set(string oname, int entity, params int[] entities) {
      return (GeomObjectSelection) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) oname, (Object) (int)APIConstants.PLInt, (Object) entity, (Object) (int)APIConstants.PLIntVector, (Object) entities);
    }
  }
}
