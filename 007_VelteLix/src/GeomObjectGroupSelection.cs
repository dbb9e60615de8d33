/*
 * Extends GeomObjectSelection with groups addressed by integer detail numbers. addGroup,
 * removeGroup and setGroup take them as params arrays, group() returns them, and groupEntities and
 * groupObject take one detail. Every mutator returns GeomObjectGroupSelection so calls chain.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomObjectGroupSelection : GeomObjectSelection, AbstractSelection, ModelEntity, PrimitiveModelEntity
    {
        GeomObjectGroupSelection add(params string[] oname);
        GeomObjectGroupSelection add(string oname, int[] entities);
        /// <summary>
        /// Because entity is declared before the params array, this overload needs at least one
        /// int. add("o") binds to add(params string[]), while add("o", 3) binds here with an empty
        /// params array.
        /// </summary>
        GeomObjectGroupSelection add(string oname, int entity, params int[] entities);
        GeomObjectGroupSelection addGroup(params int[] details);
        GeomObjectGroupSelection all(string oname);
        GeomObjectGroupSelection clear(string oname);
        int[] group();
        int[] groupEntities(int detail);
        string[] groupNames();
        string groupObject(int detail);
        GeomObjectGroupSelection init();
        GeomObjectGroupSelection init(int dim);
        GeomObjectGroupSelection remove(params string[] oname);
        GeomObjectGroupSelection remove(string oname, int[] entities);
        GeomObjectGroupSelection remove(string oname, int entity, params int[] entities);
        GeomObjectGroupSelection removeGroup(params int[] details);
        GeomObjectGroupSelection set(params string[] oname);
        /// <summary>
        /// This overload takes no params array, so set("o", 3) picks it over set(string, int,
        /// params int[]), which applies only in expanded form. set("o", 3, 4) goes to the params
        /// overload.
        /// </summary>
        GeomObjectGroupSelection set(string oname, int entity);
        GeomObjectGroupSelection set(string oname, int[] entities);
        GeomObjectGroupSelection set(string oname, int entity, params int[] entities);
        GeomObjectGroupSelection setGroup(params int[] details);
        int size();
    }
}
