/*
 * Adds a boolean show flag, read by show() and given through show(bool), which returns the
 * feature.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomObjectSelectionFeature : GeomObjectSelection, AbstractSelection, ModelEntity, PrimitiveModelEntity
    {
        bool show();
        GeomObjectSelectionFeature show(bool newShow);
    }
}
