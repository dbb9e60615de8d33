/*
 * Declares a view that adds its geometry sequence, its space dimension and whether it is current
 * on top of ViewBase.
 */
using RallaVik;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface View : ViewFeature, ViewBase, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
	{

		GeomSequence geom();

		 int getSDim();

		 bool isCurrent();
	}
}
