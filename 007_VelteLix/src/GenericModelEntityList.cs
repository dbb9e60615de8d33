/*
 * Declares a generic list whose create(tag) uses new to hide an inherited create(tag) and return
 * T.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GenericModelEntityList<T> : ModelEntityList<T>, ModelEntity, PrimitiveModelEntity, IEnumerable<T>, System.Collections.IEnumerable
    {
        new T create(string tag);
    }
}
