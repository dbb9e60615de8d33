/*
 * Declares the model node list contract: create by tag, with a type or frames flag, plus
 * createExtraDim.
 */
using System;

namespace VelteLix
{
	
	public interface ModelNodeList: ModelEntityList<ModelNode>
	{
		ModelNode create(String tag);
		ModelNode create(String tag, String type);
		ModelNode create(String tag, Boolean defineFrames);
		ModelNode createExtraDim(String tag);
		
	}
}
