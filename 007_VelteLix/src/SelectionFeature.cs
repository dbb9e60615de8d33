/*
 * A selection that is also a property feature, with model redeclared to return SelectionFeature.
 */
using System;

namespace VelteLix
{
	public interface SelectionFeature: Selection, PropFeature
	{
		new SelectionFeature model(String modelTag);
	}
}
