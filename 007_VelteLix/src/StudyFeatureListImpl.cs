/*
 * Wraps a list of study features so that creating and reordering entries is sent to
 * VelteLix.Engine.APIEngine.RunMethod by remote name, with each argument preceded by its
 * APIConstants type code.
 */
namespace VelteLix
{
    public class StudyFeatureListImpl : PropFeatureListImpl<PropFeature>, StudyFeatureList
    {
        internal StudyFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public StudyFeature create(string tag, string type)
        {
            return (StudyFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
        }
        
        public void move(string tag, int newPosition)
        {
            // newPosition is sent tagged PLInt, and this code does not check its range.
            VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition});
        }
    }
}
