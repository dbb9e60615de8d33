/*
 * Declares a frame feature with per-coordinate dof names and expressions, a reference frame tag,
 * an sorder and a type. coorddof and coordexpr each accept either a full array or a single (pos,
 * value) pair. Every one-argument overload returns FrameFeature for chaining.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface FrameFeature : SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        string[] coorddof();
        FrameFeature coorddof(string[] dofs);
        FrameFeature  coorddof(int pos, string dof);
        string[] coordexpr();
        FrameFeature coordexpr(string[] expr);
        FrameFeature  coordexpr(int pos, string expr);
        string refframe();
        FrameFeature refframe(string frameTag);
        int sorder();
        FrameFeature sorder(int order);
        string type();
        FrameFeature type(string type);
    }
}
