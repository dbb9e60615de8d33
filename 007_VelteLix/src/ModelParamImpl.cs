/*
 * Model parameters inherit all evaluation and file import and export from ParamBaseImpl and add no
 * members.
 */
using VelteLix.Engine;

namespace VelteLix
{
    public class ModelParamImpl : ParamBaseImpl, ModelParam, ParamBase, ExpressionBase, ModelEntity, PrimitiveModelEntity
    {
        internal ModelParamImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
            
        }
    }
}
