namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IConstants
    {
        /// <summary>
        /// Default pixel size for bitmaps written into the sheet.
        /// </summary>
        int BitmapDefaultHeight { get; }

        int BitmapDefaultWidth { get; }

        /// <summary>
        /// The connection string.
        /// </summary>
        string RennetorConnectString { get; }

        /// <summary>
        /// The filename of the RENNETOR Help document.
        /// </summary>
        string RennetorHelpdeskHelpFile { get; }

        /// <summary>
        /// The root directory of the RENNETOR installation.
        /// </summary>
        string RennetorInstalledRoot { get; }

        /// <summary>
        /// The name of the RENNETOR Server process.
        /// </summary>
        string RennetorServerProcessName { get; }

        /// <summary>
        /// The version of RENNETOR that this version of LiveLink for Excel works with.
        /// </summary>
        string RennetorV { get; }

        /// <summary>
        /// The Windows registry key path for the RENNETOR LiveLink for Excel version installed.
        /// </summary>
        string RennetorVersionRegistry { get; }

        /// <summary>
        /// The XML schema for the Excel Ribbon menu items.
        /// </summary>
        string ExcelCustomUIXMLSchema { get; }

        /// <summary>
        /// The path to the website for LiveLink for Excel.
        /// </summary>
        string LiveLinkForExcelHtmlHelpIndex { get; }

        /// <summary>
        /// The LiveLink version.
        /// </summary>
        string LiveLinkVersion { get; }

        /// <summary>
        /// The Excel classic Ribbon menu tab (Microsoft call it a tab).
        /// </summary>
        string RibbonTabText { get; }

        /// <summary>
        /// Tag used for mesh objects.
        /// </summary>
        string MeshTag { get; }


        /// <summary>
        /// Format tag for table types of objects.
        /// </summary>
        string FormatTables { get; }

        /// <summary>
        /// Properties tag for table types of objects.
        /// </summary>
        string PropertiesTables { get; }

        /// <summary>
        /// Format tag for derived value types of objects.
        /// </summary>
        string FormatDerived { get; }

        /// <summary>
        /// Properties tag for derived value types of objects.
        /// </summary>
        string PropertiesDerived { get; }

        /// <summary>
        /// Format tag for evaluation point types of objects.
        /// </summary>
        string FormatEvalpoint { get; }

        /// <summary>
        /// Properties tag for evaluation point types of objects.
        /// </summary>
        string PropertiesEvalpoint { get; }

        /// <summary>
        /// Format tag for interpolation types of objects.
        /// </summary>
        string FormatInterpolation { get; }

        /// <summary>
        /// Properties tag for interpolation types of objects.
        /// </summary>
        string PropertiesInterpolation { get; }

        /// <summary>
        /// Format tag for particle types of objects.
        /// </summary>
        string FormatParticle { get; }

        /// <summary>
        /// Properties tag for particle types of objects.
        /// </summary>
        string PropertiesParticle { get; }


        /// <summary>
        /// Names and tags used for material property tables and model inputs.
        /// </summary>
        string MaterialPropertiesName { get; }

        string MaterialFormatProperty { get; }

        string MaterialFormatName { get; }

        string MaterialFormatProperty2 { get; }

        string MaterialPropertiesProperty { get; }

        string MaterialPropertiesProperty2 { get; }

        string MaterialFormatModelInput { get; }

        string MaterialPropertiesModelInput { get; }

        /// <summary>
        /// Number of digits used when padding numbers in generated range names.
        /// </summary>
        int NameRangePadding { get; }

        /// <summary>
        /// Prefix that marks named ranges created by the add-in.
        /// </summary>
        string NameRangePrefix { get; }

        /// <summary>
        /// Upper limit on the number of elements in a solver sweep.
        /// </summary>
        int SolverSweepMaxElements { get; }

        string ParameterExpressionError { get; }

        /// <summary>
        /// File names used for model inputs and material property data.
        /// </summary>
        string ModelInputsFile { get; }
        string MaterialPropertiesDataFile { get; }

        /// <summary>
        /// Comment text written into cells that carry a model or model range.
        /// </summary>
        string RennetorModelComment { get; }

        string RennetorModelAndRangeComment { get; }

        string RennetorOnlineDocumentation { get; }
    }
}
