/*
 * Lists ExportFeature entries. Extra create overloads take a plot group tag, with or without a
 * plot name, before the export type, and run() acts on the list.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ExportFeatureList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
    {
        /// <summary>
        /// The new modifier hides an inherited create(string, string), so calls made through this
        /// list return ExportFeature.
        /// </summary>
        new ExportFeature create(string tag, string oper);
        ExportFeature create(string tag, string plotGroupTag, string exportType);
        ExportFeature  create(string tag, string plotGroupTag, string plotName, string exportType);
        void run();
    }
}
