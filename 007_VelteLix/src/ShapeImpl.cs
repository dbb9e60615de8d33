/*
 * Forwards each shape operation to APIEngine.RunMethod and casts the reply. Most settings come as
 * pairs: a parameterless overload reads the current value and a one-argument overload sends a new
 * one and returns a Shape. create and feature reach the shape's features, and selection and slits
 * return local selections.
 */
using VelteLix.Engine;
using System;
namespace VelteLix
{
    public class ShapeImpl : SelectionEntityImpl, Shape, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, StudyContainer
    {
        internal ShapeImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
        public ShapeFeature create (string tag, string sfname) => (ShapeFeature)APIEngine.RunMethod (this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, sfname);
        /// <summary>
        /// The flux matrix goes as a jagged string array tagged PLStringMatrix, followed by the
        /// frame tag tagged PLString.
        /// </summary>
        public Shape domainFlux (string[][] domFlux, string frameTag) => (Shape)APIEngine.RunMethod (this, "domainFlux", (int)APIConstants.PLStringMatrix, domFlux, (int)APIConstants.PLString, frameTag);
        public String downFlux () => (String)APIEngine.RunMethod (this, "downFlux");
        /// <summary>
        /// Setter form: a null reply casts to a null Shape rather than throwing, since Shape is a
        /// reference type.
        /// </summary>
        public Shape downFlux (string fluxName) => (Shape)APIEngine.RunMethod (this, "downFlux", (int)APIConstants.PLString, fluxName);
        public String elementSet () => (String)APIEngine.RunMethod (this, "elementSet");
        public Shape elementSet (string expr) => (Shape)APIEngine.RunMethod (this, "elementSet", (int)APIConstants.PLString, expr);
        public ShapeFeatureList feature () => (ShapeFeatureList)APIEngine.RunMethod (this, "feature");
        public ShapeFeature feature (string tag) => (ShapeFeature)APIEngine.RunMethod (this, "feature", (int)APIConstants.PLString, tag);
        public String[] fieldVariable () => (String[])APIEngine.RunMethod (this, "fieldVariable");
        public String frame () => (String)APIEngine.RunMethod (this, "frame");
        public Shape frame (string frameTag) => (Shape)APIEngine.RunMethod (this, "frame", (int)APIConstants.PLString, frameTag);
        public XDLocalSelection selection () => (XDLocalSelection)APIEngine.RunMethod (this, "selection");
        public LocalSelection slits () => (LocalSelection)APIEngine.RunMethod (this, "slits");
        /// <summary>
        /// The getter unboxes to bool, so a null reply throws here; the setter below sends the flag
        /// tagged PLBoolean.
        /// </summary>
        public Boolean smoothBoundaryFlux () => (Boolean)APIEngine.RunMethod (this, "smoothBoundaryFlux");
        public Shape smoothBoundaryFlux (bool smooth) => (Shape)APIEngine.RunMethod (this, "smoothBoundaryFlux", (int)APIConstants.PLBoolean, smooth);
        public String upFlux () => (String)APIEngine.RunMethod (this, "upFlux");
        public Shape upFlux (string fluxName) => (Shape)APIEngine.RunMethod (this, "upFlux", (int)APIConstants.PLString, fluxName);
        public String valuetype () => (String)APIEngine.RunMethod (this, "valuetype");
        public Shape valuetype (string type) => (Shape)APIEngine.RunMethod (this, "valuetype", (int)APIConstants.PLString, type);
    }
}
