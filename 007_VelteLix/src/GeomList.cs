/*
 * Lists GeomSequence objects with several create forms: tag with space dimension, tag with type
 * and dimension, or geometry tag, mesh tag and file name. It also has load and link calls that
 * take tag arrays and a string, plus run().
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomList : ModelEntityList<GeomSequence>, ModelEntity, PrimitiveModelEntity, IEnumerable<GeomSequence>, System.Collections.IEnumerable, IListMove
    {
        /// <summary>
        /// Both new creates hide inherited members with the same parameters, so they return
        /// GeomSequence through this list.
        /// </summary>
        new GeomSequence create(string tag, int sdim);
        new GeomSequence create(string geomTag, string meshTag, string fileName);
        GeomSequence create(string tag, string type, int sdim);
        void link(string[] arg0, string arg1, string[] arg2);
        void load(string[] tags, string filename, string[] partTagsInFile);
        void run();
    }
}
