/*
 * Declares a nested element node: field and pos reach child ElemFeature nodes by name or by
 * integer index. The set overloads accept a string, a string array or an array of string arrays,
 * and each set overload and value(string) returns ElemFeature so calls chain.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ElemFeature : SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        ElemFeatureList field();
        ElemFeature field(string name);
        ElemFeatureList pos();
        ElemFeature pos(int index);
        ElemFeature set(string name, string value);
        ElemFeature set(string name, string[] value);
        ElemFeature set(string name, string[][] value);
        string value();
        ElemFeature value(string value);
    }
}
