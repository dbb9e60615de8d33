// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class ExpressionEntityImpl : SelectionEntityImpl, ExpressionEntity {
    internal ExpressionEntityImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public ExpressionBase descr(string var, string descr) {
      return (ExpressionBase) APIEngine.RunMethod(this, "descr", (Object) (int)APIConstants.PLString, (Object) var, (Object) (int)APIConstants.PLString, (Object) descr);
    }
    
    public ExpressionBase remove(string var) {
      return (ExpressionBase) APIEngine.RunMethod(this, "remove", (Object) (int)APIConstants.PLString, (Object) var);
    }
    
    public ExpressionBase set(string var, string expr) {
      return (ExpressionBase) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) var, (Object) (int)APIConstants.PLString, (Object) expr);
    }
    
    public ExpressionBase set(string var, string expr, string descr) {
      return (ExpressionBase) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) var, (Object) (int)APIConstants.PLString, (Object) expr, (Object) (int)APIConstants.PLString, (Object) descr);
    }

    public ExpressionBase clear() {
      return (ExpressionBase) APIEngine.RunMethod(this, "clear");
    }
    
    public string descr(string var) {
      return (string) APIEngine.RunMethod(this, "descr", (Object) (int)APIConstants.PLString, (Object) var);
    }
    
    public string get(string var) {
      return (string) APIEngine.RunMethod(this, "get", (Object) (int)APIConstants.PLString, (Object) var);
    }
    
    public ExpressionBase rename(string oldName, string newName) {
      return (ExpressionBase) APIEngine.RunMethod(this, "rename", (Object) (int)APIConstants.PLString, (Object) oldName, (Object) (int)APIConstants.PLString, (Object) newName);
    }
    
    public ExpressionBase set(string var, double expr) {
      return (ExpressionBase) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) var, (Object) (int)APIConstants.PLDouble, (Object) expr);
    }
    
    public ExpressionBase set(string var, double expr, string descr) {
      return (ExpressionBase) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) var, (Object) (int)APIConstants.PLDouble, (Object) expr, (Object) (int)APIConstants.PLString, (Object) descr);
    }
    
    public string[] varnames() {
      return (string[]) APIEngine.RunMethod(this, "varnames");
    }
  }
  
  public class ExprImpl : ExpressionEntityImpl, Expr {
    internal ExprImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public void loadFile(string path) {
      APIEngine.RunMethod(this, "loadFile", (Object) (int)APIConstants.PLString, (Object) path);
    }
    
    public void loadFile(string path, char delim) {
      APIEngine.RunMethod(this, "loadFile", (Object) (int)APIConstants.PLString, (Object) path, (Object) Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_CHAR, (Object) delim);
    }

    public void loadFile(string path, string sheet, string range) {
      APIEngine.RunMethod(this, "loadFile", (Object) (int)APIConstants.PLString, (Object) path, (Object) (int)APIConstants.PLString, (Object) sheet, (Object) (int)APIConstants.PLString, (Object) range);
    }
    
    public void loadFile(string path, char delim, bool separateUnitColumns) {
      APIEngine.RunMethod(this, "loadFile", (Object) (int)APIConstants.PLString, (Object) path, (Object) Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_CHAR, (Object) delim, (Object) (int)APIConstants.PLBoolean, (Object) separateUnitColumns);
    }
    
    public void loadFile(string path, string sheet, string range, bool separateUnitColumns) {
      APIEngine.RunMethod(this, "loadFile", (Object) (int)APIConstants.PLString, (Object) path, (Object) (int)APIConstants.PLString, (Object) sheet, (Object) (int)APIConstants.PLString, (Object) range, (Object) (int)APIConstants.PLBoolean, (Object) separateUnitColumns);
    }
    
    public void saveFile(string path) {
      APIEngine.RunMethod(this, "saveFile", (Object) (int)APIConstants.PLString, (Object) path);
    }
    
    public void saveFile(string path, char delim) {
      APIEngine.RunMethod(this, "saveFile", (Object) (int)APIConstants.PLString, (Object) path, (Object) Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_CHAR, (Object) delim);
    }
    
    public void saveFile(string path, char delim, bool separateUnitColumns) {
      APIEngine.RunMethod(this, "saveFile", (Object) (int)APIConstants.PLString, (Object) path, (Object) Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_CHAR, (Object) delim, (Object) (int)APIConstants.PLBoolean, (Object) separateUnitColumns);
    }
    
    public void saveFile(string path, string sheet, string range, bool includeHeaders, bool overwrite) {
      APIEngine.RunMethod(this, "saveFile", (Object) (int)APIConstants.PLString, (Object) path, (Object) (int)APIConstants.PLString, (Object) sheet, (Object) (int)APIConstants.PLString, (Object) range, (Object) (int)APIConstants.PLBoolean, (Object) includeHeaders, (Object) (int)APIConstants.PLBoolean, (Object) overwrite);
    }
    
    public void saveFile(string path, string sheet, string range, bool includeHeaders, bool overwrite, bool separateUnitColumns) {
      APIEngine.RunMethod(this, "saveFile", (Object) (int)APIConstants.PLString, (Object) path, (Object) (int)APIConstants.PLString, (Object) sheet, (Object) (int)APIConstants.PLString, (Object) range, (Object) (int)APIConstants.PLBoolean, (Object) includeHeaders, (Object) (int)APIConstants.PLBoolean, (Object) overwrite, (Object) (int)APIConstants.PLBoolean, (Object) separateUnitColumns);
    }
    
    public XDLocalSelection selection() {
      return (XDLocalSelection) APIEngine.RunMethod(this, "selection");
    }
  }
}
