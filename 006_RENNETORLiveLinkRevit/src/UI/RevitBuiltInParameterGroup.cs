/*
 * Wraps Revit's BuiltInParameterGroup enum in an IBuiltInParameterGroup object whose value is
 * fixed at construction, with a flag for the identity-data group.
 */
namespace RENNETOR.LiveLink.Revit.UI
{
    using Autodesk.Revit.DB;
    using RENNETOR.LiveLink.Revit.Interfaces;

    #region RevitBuiltInParameterGroup

    /// <summary>
    /// object version of Revit "BuiltInParameterGroup"
    /// </summary>
    public class RevitBuiltInParameterGroup : IBuiltInParameterGroup

    {
        public BuiltInParameterGroup BuiltInParameterGroup { get; private set; }
                
        #region CTOR

        public RevitBuiltInParameterGroup(BuiltInParameterGroup builtInParameterGroup)
            : base()
        {
            this.BuiltInParameterGroup = builtInParameterGroup;
        }
        #endregion

        public bool IsIdentityDataParameter
        {
            get{
                // True for PG_IDENTITY_DATA only; any other group gives false.
                return this.BuiltInParameterGroup == BuiltInParameterGroup.PG_IDENTITY_DATA;}
        }

    }
    #endregion
}
