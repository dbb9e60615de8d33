namespace VelteLix
{
    public class ViewBaseImpl : PropFeatureImpl, ViewBase
    {
        internal ViewBaseImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public ViewFeature axis()
        {
            // axis and camera take no tag and each return one ViewFeature cast from the engine
            // reply.
            return (ViewFeature)VelteLix.Engine.APIEngine.RunMethod(this, "axis", new object[] {});
        }
        
        public ViewFeature camera()
        {
            return (ViewFeature)VelteLix.Engine.APIEngine.RunMethod(this, "camera", new object[] {});
        }
        
        public HideGeomList hideEntities()
        {
            return (HideGeomList)VelteLix.Engine.APIEngine.RunMethod(this, "hideEntities", new object[] {});
        }
        
        public HideGeom hideEntities(string tag)
        {
            // The tag is sent as a PLString pair under the same name as the list overload, and the
            // reply is cast to HideGeom.
            return (HideGeom)VelteLix.Engine.APIEngine.RunMethod(this, "hideEntities", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag});
        }
        
        public HideMeshList hideMesh()
        {
            return (HideMeshList)VelteLix.Engine.APIEngine.RunMethod(this, "hideMesh", new object[] {});
        }
        
        public HideMesh hideMesh(string tag)
        {
            return (HideMesh)VelteLix.Engine.APIEngine.RunMethod(this, "hideMesh", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag});
        }
        
        public HideDrawList hideObjects()
        {
            return (HideDrawList)VelteLix.Engine.APIEngine.RunMethod(this, "hideObjects", new object[] {});
        }
        
        public HideDraw hideObjects(string tag)
        {
            return (HideDraw)VelteLix.Engine.APIEngine.RunMethod(this, "hideObjects", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag});
        }
        
        public ViewFeatureList light()
        {
            return (ViewFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "light", new object[] {});
        }
        
        /// <summary>
        /// The same remote name as the list overload returns a single ViewFeature when a PLString
        /// tag is added.
        /// </summary>
        public ViewFeature light(string tag)
        {
            return (ViewFeature)VelteLix.Engine.APIEngine.RunMethod(this, "light", new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag});
        }
    }
}
