/*
 * Exposes an export object's settings as getter and setter pairs, each a single engine call that
 * names the operation by string. Setters send the new value behind a PLString type tag and return
 * nothing. Getters send an empty argument array and cast the engine's reply to string, so a
 * non-string reply throws at the cast while a null reply comes back as null.
 */
namespace VelteLix {
public class GeomExportImpl : ModelEntityImpl, GeomExport
{
   internal GeomExportImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }
public string getAcisVersion() {
      return (string) VelteLix.Engine.APIEngine.RunMethod(this, "getAcisVersion", new object[]{});
   }

   public string getCompat() {
      return (string) VelteLix.Engine.APIEngine.RunMethod(this, "getCompat", new object[]{});
   }

public string getLengthUnit() {
      return (string) VelteLix.Engine.APIEngine.RunMethod(this, "getLengthUnit", new object[]{});
   }

public string getSTLFormat() {
      return (string) VelteLix.Engine.APIEngine.RunMethod(this, "getSTLFormat", new object[]{});
   }

/// <summary>
/// Returns the export object's selection, cast to GeomObjectSelection; a reply of another type
/// throws at the cast.
/// </summary>
public GeomObjectSelection selection() {
      return (GeomObjectSelection) VelteLix.Engine.APIEngine.RunMethod(this, "selection", new object[]{});
   }

public void setAcisVersion(string version) {
      VelteLix.Engine.APIEngine.RunMethod(this, "setAcisVersion", new object[]{(int)VelteLix.Engine.APIConstants.PLString, version});
   }

public void setCompat(string value) {
      VelteLix.Engine.APIEngine.RunMethod(this, "setCompat", new object[]{(int)VelteLix.Engine.APIConstants.PLString, value});
   }

public void setLengthUnit(string value) {
      VelteLix.Engine.APIEngine.RunMethod(this, "setLengthUnit", new object[]{(int)VelteLix.Engine.APIConstants.PLString, value});
   }

public void setSTLFormat(string value) {
      VelteLix.Engine.APIEngine.RunMethod(this, "setSTLFormat", new object[]{(int)VelteLix.Engine.APIConstants.PLString, value});
   }
}
}
