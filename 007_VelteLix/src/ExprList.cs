/*
 * Lists Expr entries. create(tag, geom) uses new to hide an inherited create with the same
 * parameters, and it returns Expr.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ExprList : GenericModelEntityList<Expr>, ModelEntityList<Expr>, ModelEntity, PrimitiveModelEntity, IEnumerable<Expr>, System.Collections.IEnumerable, IListMove
    {
        new Expr create(string tag, string geom);
    }
}
