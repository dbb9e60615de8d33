namespace VelteLix
{
    /// <summary>
    /// Study lists forward creation to the engine.
    /// </summary>
    public class StudyListImpl : GenericModelEntityListImpl<Study>, StudyList
    {
        internal StudyListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public Study create(string tag)
        {
            // Only a tag is sent, with string code 0; there is no type argument here.
            return (Study)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag});
        }
    }
}
