/*
 * Movable selection feature list, where create takes a tag and optionally a feature type.
 */
using System;

namespace VelteLix
{
	public interface SelectionList: PropFeatureList<SelectionFeature>, SelectionContainer, IListMove
	{
		SelectionFeature create(String tag);
		SelectionFeature create(String tag, String featureType);
	}
}
