/*
 * List of reduced models, where create takes a tag and a file string.
 */
using System;

namespace VelteLix
{
	public interface ReducedModelList: GenericModelEntityList<ReducedModel>
	{
		ReducedModel create(String tag, String file);
	}
}
