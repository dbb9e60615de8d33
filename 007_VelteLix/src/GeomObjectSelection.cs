/*
 * Declares a selection of geometry objects named by string and their entities given as ints. add,
 * remove and set each have single-object forms and parallel string[] with int[][] forms. init
 * optionally takes a dimension, and named reads or gives a selection tag.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomObjectSelection : AbstractSelection, ModelEntity, PrimitiveModelEntity
    {
        /// <summary>
        /// Because onames is a params array, add("a", "b") passes two names, and add() with no
        /// arguments also compiles, passing an empty array.
        /// </summary>
        GeomObjectSelection add(params string[] onames);
        GeomObjectSelection add(string oname, int[] entities);
        GeomObjectSelection add(string[] oname, int[][] entities);
        GeomObjectSelection add(string oname, int entity, params int[] entities);
        GeomObjectSelection all(string oname);
        GeomObjectSelection all(string[] onames);
        GeomObjectSelection clear(string oname);
        GeomObjectSelection clear(string[] onames);
        int[] entities(string oname, int dim);
        GeomObjectSelection init();
        GeomObjectSelection init(int dim);
        string named();
        GeomObjectSelection named(string selTag);
        string[] objects();
        GeomObjectSelection remove(params string[] onames);
        GeomObjectSelection remove(string oname, int[] entities);
        GeomObjectSelection remove(string[] onames, int[][] entities);
        GeomObjectSelection remove(string oname, int entity, params int[] entities);
        GeomObjectSelection set(params string[] onames);
        /// <summary>
        /// As in GeomObjectGroupSelection, set("o", 3) resolves to this normal-form overload rather
        /// than the params overload below it.
        /// </summary>
        GeomObjectSelection set(string oname, int entity);
        GeomObjectSelection set(string oname, int[] entities);
        GeomObjectSelection set(string[] onames, int[][] entities);
        GeomObjectSelection set(string oname, int entity, params int[] entities);
    }
}
