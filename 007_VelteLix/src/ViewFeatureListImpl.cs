namespace VelteLix
{
    public class ViewFeatureListImpl : PropFeatureListImpl<PropFeature>, ViewFeatureList
    {
        internal ViewFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public ViewFeature create(string tag, string type)
        {
            return (ViewFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
        }
        
        public void move(string tag, int newPosition)
        {
            // tag and newPosition are sent as PLString and PLInt pairs, and newPosition is not
            // range-checked here.
            VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition});
        }
    }
}
