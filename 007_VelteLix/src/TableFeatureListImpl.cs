namespace VelteLix
{
    public class TableFeatureListImpl : PropFeatureListImpl<PropFeature>, TableFeatureList
    {
        internal TableFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public TableFeature create(string tag, string type)
        {
            return (TableFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
        }
        
        public void move(string tag, int newPosition)
        {
            // tag and newPosition are sent as PLString and PLInt pairs, and no range check is done
            // on this side.
            VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition});
        }
    }
}
