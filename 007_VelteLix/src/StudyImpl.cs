namespace VelteLix
{
    public class StudyImpl : ModelEntityImpl, Study
    {
        /// <summary>
        /// Only code inside the assembly can construct this; the model ID, object ID and location
        /// path pass unchanged to ModelEntityImpl.
        /// </summary>
        internal StudyImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public void continueRun()
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "continueRun", new object[] {});
        }
        
        public StudyFeature create(string tag, string type)
        {
            return (StudyFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type});
        }
        
        public void createAutoSequences(string type)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "createAutoSequences", new object[] {(int)VelteLix.Engine.APIConstants.PLString, type});
        }
        
        public StudyFeatureList feature()
        {
            return (StudyFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[] {});
        }
        
        /// <summary>
        /// This overload uses the same remote name as the list overload above, and the engine tells
        /// them apart only by the extra PLString-tagged argument.
        /// </summary>
        public StudyFeature feature(string study)
        {
            return (StudyFeature)VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[] {(int)VelteLix.Engine.APIConstants.PLString, study});
        }
        
        public long getLastComputationTime()
        {
            // This is an unboxing cast, so a null reply throws NullReferenceException and a boxed
            // value of any type other than long throws InvalidCastException.
            return (long)VelteLix.Engine.APIEngine.RunMethod(this, "getLastComputationTime", new object[] {});
        }
        
        public string getLastComputationTime(string format)
        {
            // This sends the same method name as the parameterless overload, with format tagged
            // PLString, and the reply is cast to string instead of long.
            return (string)VelteLix.Engine.APIEngine.RunMethod(this, "getLastComputationTime", new object[] {(int)VelteLix.Engine.APIConstants.PLString, format});
        }
        
        public string[] getSolverSequences(string type)
        {
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getSolverSequences", new object[] {(int)VelteLix.Engine.APIConstants.PLString, type});
        }
        
        public bool isStoreSolution()
        {
            return (bool)VelteLix.Engine.APIEngine.RunMethod(this, "isStoreSolution", new object[] {});
        }
        
        public void run()
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "run", new object[] {});
        }
        
        public void runNoGen()
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "runNoGen", new object[] {});
        }
        
        public void setStoreSolution(bool store)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "setStoreSolution", new object[] {(int)VelteLix.Engine.APIConstants.PLBoolean, store});
        }
        
        public void showAutoSequences(string type)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "showAutoSequences", new object[] {(int)VelteLix.Engine.APIConstants.PLString, type});
        }
    }
}
