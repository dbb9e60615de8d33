/*
 * Declares a shape entity with a feature list, up and down flux names, an element-set expression,
 * a frame and a value type. Its setters return Shape so calls can be chained.
 */
using System;

namespace VelteLix
{
	/// <summary>
	/// High-level API for the shape elements in Rennetor.
	/// </summary>
	public interface Shape: SelectionEntity, StudyContainer
	{
		ShapeFeature create(String tag, String sfname);
		Shape domainFlux(String[][] domFlux, String frameTag);
		String downFlux();
		Shape downFlux(String fluxName);
		String elementSet();
		Shape elementSet(String expr);
		ShapeFeatureList feature();
		ShapeFeature feature(String tag);
		String[] fieldVariable();
		String frame();
		Shape frame(String frameTag);
		/// <summary>
		/// Returns XDLocalSelection, unlike the LocalSelection returned by
		/// SelectionEntity.selection().
		/// </summary>
		XDLocalSelection selection();
		LocalSelection slits();
		Boolean smoothBoundaryFlux();
		Shape smoothBoundaryFlux(Boolean smooth);
		String upFlux();
		Shape upFlux(String fluxName);
		String valuetype();
		Shape valuetype(String type);
	}
}
