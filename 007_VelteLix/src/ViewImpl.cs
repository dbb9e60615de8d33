/*
 * Forwards view operations to APIEngine.RunMethod and casts each reply. geom, getSDim and
 * isCurrent read view state; axis and camera return single features. The hide and light members
 * come in pairs: with no argument they return a list type, and with a string tag they return a
 * single item type.
 */
using VelteLix.Engine;
using System;
namespace VelteLix
{
    public class ViewImpl : ViewFeatureImpl, View, ViewFeature, ViewBase, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        internal ViewImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
        public GeomSequence geom () => (GeomSequence)APIEngine.RunMethod (this, "geom");
        /// <summary>
        /// Unboxed to int, so a null or non-int reply throws instead of yielding 0.
        /// </summary>
        public int getSDim () => (int)APIEngine.RunMethod (this, "getSDim");
        public Boolean isCurrent () => (Boolean)APIEngine.RunMethod (this, "isCurrent");
        public ViewFeature axis () => (ViewFeature)APIEngine.RunMethod (this, "axis");
        public ViewFeature camera () => (ViewFeature)APIEngine.RunMethod (this, "camera");
        public HideGeomList hideEntities () => (HideGeomList)APIEngine.RunMethod (this, "hideEntities");
        /// <summary>
        /// The tag is sent as a PLString argument, and the reply is cast to HideGeom, not the list
        /// type.
        /// </summary>
        public HideGeom hideEntities (string tag) => (HideGeom)APIEngine.RunMethod (this, "hideEntities", (int)APIConstants.PLString, tag);
        public HideMeshList hideMesh () => (HideMeshList)APIEngine.RunMethod (this, "hideMesh");
        public HideMesh hideMesh (string tag) => (HideMesh)APIEngine.RunMethod (this, "hideMesh", (int)APIConstants.PLString, tag);
        public HideDrawList hideObjects () => (HideDrawList)APIEngine.RunMethod (this, "hideObjects");
        public HideDraw hideObjects (string tag) => (HideDraw)APIEngine.RunMethod (this, "hideObjects", (int)APIConstants.PLString, tag);
        public ViewFeatureList light () => (ViewFeatureList)APIEngine.RunMethod (this, "light");
        public ViewFeature light (string tag) => (ViewFeature)APIEngine.RunMethod (this, "light", (int)APIConstants.PLString, tag);
    }
}
