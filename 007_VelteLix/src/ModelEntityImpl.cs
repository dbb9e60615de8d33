/*
 * Gives a remote model object its common metadata calls. Every method sends its own name plus
 * type-tagged arguments to APIEngine.RunMethod and casts whatever comes back. Reads take no
 * arguments and return a string, bool or long. Writes send one PLString or PLBoolean pair and
 * return a ModelEntity, so setter calls can be chained. No state is held here beyond the
 * identifiers passed to the base constructor.
 */
using System;
using VelteLix.Engine;

namespace VelteLix
{
    public class ModelEntityImpl : PrimitiveModelEntityImpl, ModelEntity
    {
        /// <summary>
        /// The three identifiers go straight to PrimitiveModelEntityImpl; this class declares no
        /// fields of its own.
        /// </summary>
        internal ModelEntityImpl(int ModelID, int ObjectID, int[] ObjectLocation)
            : base(ModelID, ObjectID, ObjectLocation)
        { }

    public ModelEntity active(bool flag) {
      	// Each argument is preceded by its type code, so one value produces a two-element array
      	// such as {PLBoolean, true}.
      	return (ModelEntity) APIEngine.RunMethod(this, "active", new Object[]{(int)APIConstants.PLBoolean, flag});
    }

    public string author() {
      	return (string) APIEngine.RunMethod(this, "author", new Object[]{});
    }

    public ModelEntity author(string name) {
      	return (ModelEntity) APIEngine.RunMethod(this, "author", new Object[]{(int)APIConstants.PLString, name});
    }

    public string comments() {
      	return (string) APIEngine.RunMethod(this, "comments", new Object[]{});
    }

    public ModelEntity comments(string comment) {
      	return (ModelEntity) APIEngine.RunMethod(this, "comments", new Object[]{(int)APIConstants.PLString, comment});
    }

    public string dateCreated() {
      	return (string) APIEngine.RunMethod(this, "dateCreated", new Object[]{});
    }

    public string dateModified() {
      	return (string) APIEngine.RunMethod(this, "dateModified", new Object[]{});
    }

    public string docMarker() {
      	return (string) APIEngine.RunMethod(this, "docMarker", new Object[]{});
    }

    public string docMarker(string name) {
      	// Unlike the other one-string overloads, this one returns a string rather than a
      	// ModelEntity, so it cannot be chained.
      	return (string) APIEngine.RunMethod(this, "docMarker", new Object[]{(int)APIConstants.PLString, name});
    }

    public string help() {
      	return (string) APIEngine.RunMethod(this, "help", new Object[]{});
    }

    public string help(string name) {
      	return (string) APIEngine.RunMethod(this, "help", new Object[]{(int)APIConstants.PLString, name});
    }

    public string icon() {
      	return (string) APIEngine.RunMethod(this, "icon", new Object[]{});
    }

    public bool isActive() {
      	// Unboxing the result to bool throws NullReferenceException if the engine returns null,
      	// and InvalidCastException if it returns any other boxed type.
      	return (bool) APIEngine.RunMethod(this, "isActive", new Object[]{});
    }

    public string label() {
      	return (string) APIEngine.RunMethod(this, "label", new Object[]{});
    }

    public ModelEntity label(string label) {
      	return (ModelEntity) APIEngine.RunMethod(this, "label", new Object[]{(int)APIConstants.PLString, label});
    }

    public string lastModifiedBy() {
      	return (string) APIEngine.RunMethod(this, "lastModifiedBy", new Object[]{});
    }

    public string model() {
      	return (string) APIEngine.RunMethod(this, "model", new Object[]{});
    }

    public ModelEntity model(string modelTag) {
      	// The one-argument form sends modelTag as a PLString pair, while model() with no arguments
      	// reads the value back as a string.
      	return (ModelEntity) APIEngine.RunMethod(this, "model", new Object[]{(int)APIConstants.PLString, modelTag});
    }

    public string name() {
      	return (string) APIEngine.RunMethod(this, "name", new Object[]{});
    }

    public ModelEntity name(string arg0) {
      	return (ModelEntity) APIEngine.RunMethod(this, "name", new Object[]{(int)APIConstants.PLString, arg0});
    }

    public ModelEntity resetAuthor(string name) {
      	return (ModelEntity) APIEngine.RunMethod(this, "resetAuthor", new Object[]{(int)APIConstants.PLString, name});
    }

    public string scope() {
      	return (string) APIEngine.RunMethod(this, "scope", new Object[]{});
    }

    public string tag() {
      	return (string) APIEngine.RunMethod(this, "tag", new Object[]{});
    }

    public ModelEntity tag(string tag) {
      	return (ModelEntity) APIEngine.RunMethod(this, "tag", new Object[]{(int)APIConstants.PLString, tag});
    }

    public long timeCreated() {
      	// The unbox to long needs a boxed long exactly; a boxed int from the engine would throw
      	// InvalidCastException rather than widen.
      	return (long) APIEngine.RunMethod(this, "timeCreated", new Object[]{});
    }

    public long timeModified() {
      	return (long) APIEngine.RunMethod(this, "timeModified", new Object[]{});
    }

    public string version() {
      	return (string) APIEngine.RunMethod(this, "version", new Object[]{});
    }

    public ModelEntity version(string version) {
      	return (ModelEntity) APIEngine.RunMethod(this, "version", new Object[]{(int)APIConstants.PLString, version});
    }
    }
}
