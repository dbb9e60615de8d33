/*
 * Holds one Revit element parameter as strings for a ListView row, together with its parameter
 * group wrapped in RevitBuiltInParameterGroup. The group is fixed by the constructor and is turned
 * into a display label through LabelUtils each time it is read.
 */
namespace RENNETOR.LiveLink.Revit.UI
{
    using Autodesk.Revit.DB;

    #region ParameterDisplay
    /// <summary>
    /// class is used for displaying element parameter in ListView
    /// </summary>
    public class ParameterDisplay : RENNETOR.LiveLink.Revit.Interfaces.IParameterItem
    {
        /// <summary>
        /// These backing fields start as "", so UnitLabel, Formula and Id read as empty rather than
        /// null until set, while auto-properties such as Name and Value start null.
        /// </summary>
        string unitLabel = string.Empty;

        string formula = string.Empty;

        string id = string.Empty;

        /// <summary>
        /// parameter group of the Revit parameter
        /// </summary>
        private RevitBuiltInParameterGroup builtInParameterGroup;
        
        public string Name { get; set; }

        public string TransferName { get; set; }

        public string Unit { get; set; }

        public string Value { get; set; }

        public string ElementUniqueId { get; set; }

        public string ElementName { get; set; }
        
        #region CTOR

        public ParameterDisplay(Autodesk.Revit.DB.BuiltInParameterGroup builtInParameterGroup)
            : base()
        {
            // This is the only place the group is set, and no property writes it afterwards.
            this.builtInParameterGroup = new RevitBuiltInParameterGroup(builtInParameterGroup);
        }

        
        #endregion

        public RENNETOR.LiveLink.Revit.Interfaces.IBuiltInParameterGroup BuiltInParameterGroup
        {
            get
            {
                return builtInParameterGroup;
            }
        }

        public override string ToString()
        {
            // For example: "Element: Wall 1(abc), Parameter name: Width, Value: 200, Unit:mm,
            // BuiltInParameterGroup:" followed by the group's label. Null properties format as
            // empty text.
            return string.Format("Element: {0}({1}), Parameter name: {2}, Value: {3}, Unit:{4}, BuiltInParameterGroup:{5}",
                this.ElementName, this.ElementUniqueId, this.Name, this.Value, this.Unit, LabelUtils.GetLabelFor(this.builtInParameterGroup.BuiltInParameterGroup));
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }


        public string ParameterGroupLabel
        {
            get{
            // Computed on every read rather than cached, so it follows the label LabelUtils
            // returns for the current session language.
            return LabelUtils.GetLabelFor(this.builtInParameterGroup.BuiltInParameterGroup);}
        }

        public string UnitLabel
        {
            get
            {
                return unitLabel;
            }
            set
            {
                unitLabel = value;
            }
        }

        public string Formula
        {
            get
            {
                return formula;
            }
            set
            {
                formula = value;
            }
        }
    }
    #endregion
}
