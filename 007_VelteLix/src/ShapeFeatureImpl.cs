/*
 * Forwards calls on a shape feature to APIEngine.RunMethod, tagging each argument with its type
 * code. The three set overloads take a string, string array or int value and cast the engine's
 * reply to ShapeFeature; shape() returns the engine's string for it.
 */
using VelteLix.Engine;
using System;
namespace VelteLix
{
    public class ShapeFeatureImpl : PropFeatureImpl, ShapeFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, StudyContainer
    {
        internal ShapeFeatureImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
        public ShapeFeature set (string name, string value) => (ShapeFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLString, value);
        public ShapeFeature set (string name, string[] value) => (ShapeFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLStringVector, value);
        public ShapeFeature set (string name, int value) => (ShapeFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, value);
        public String shape () => (String)APIEngine.RunMethod (this, "shape");
    }
}
