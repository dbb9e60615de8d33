using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core {

    /// <summary>
    /// Fixed texts and settings for this release; the registry key, version and install root must
    /// agree with each other and with the installed server.
    /// </summary>
    public class Constants : IConstants {

        /// <summary>
        /// Gets the name of the RENNETOR Server process.
        /// </summary>
        public string RennetorServerProcessName {
            get {
                return "comsolmphserver.exe";
            }
        }


        /// <summary>
        /// Gets the current live link version.
        /// </summary>
        public string LiveLinkVersion {
            get {
                // Must match the add-in assembly version, because GetAssemblyPathByName locates
                // the add-in by this string.
                return "5.3.0.0";
            }
        }


        /// <summary>
        /// Gets the addin connect string.
        /// </summary>
        public string RennetorConnectString {
            get {
                return "RENNETOR 5.3 - LiveLink™ for Excel® client";
            }
        }


        /// <summary>
        /// Gets the RENNETOR version registry for the Windows registry.
        /// </summary>
        public string RennetorVersionRegistry {
            get {
                // Used as the registry subkey under SOFTWARE\Rennetor for every root and
                // debug-code lookup.
                return "RENNETOR53";
            }
        }


        /// <summary>
        /// Gets the rennetor v.
        /// </summary>
        public string RennetorV {
            get {
                return "v53";
            }
        }


        /// <summary>
        /// Gets the ribbon tab text.
        /// </summary>
        public string RibbonTabText {
            get {
                return "RENNETOR 5.3";
            }
        }


        /// <summary>
        /// Gets the mesh tag.
        /// </summary>
        public string MeshTag {
            get {
                return "llexcel_mesh";
            }
        }


        /// <summary>
        /// Gets the format tables.
        /// </summary>
        public string FormatTables {
            get {
                // Composite-format template; the quoted {0} receives the tag, and each name here
                // must have a matching entry in the paired properties list.
                return "RENNETOR Tables\ntag=\"{0}\"";
            }
        }


        /// <summary>
        /// Gets the properties tables.
        /// </summary>
        public string PropertiesTables {
            get {
                return "tag=PropString";
            }
        }


        /// <summary>
        /// Gets the format derived.
        /// </summary>
        public string FormatDerived {
            get {
                return "RENNETOR DerivedValues\ntag=\"{0}\"";
            }
        }


        /// <summary>
        /// Gets the properties derived.
        /// </summary>
        public string PropertiesDerived {
            get {
                return "tag=PropString";
            }
        }


        /// <summary>
        /// Gets the format evalpoint.
        /// </summary>
        public string FormatEvalpoint {
            get {
                // Indices {0} to {13} map to the names below; the order differs from
                // PropertiesEvalpoint, where expr comes before dataset, so pairing is by name, not
                // position.
                return "RENNETOR EvalPoint\ndataset=\"{0}\"\nexpr=\"{1}\"\nidx=\"{2}\"\nlooplevelinput=\"{3}\"\nlooplevelindices=\"{4}\"\nlooplevel=\"{5}\"\ninnerinput=\"{6}\"\nouterinput=\"{7}\"\nsolnumindices=\"{8}\"\noutersolnumindices=\"{9}\"\nsolnum=\"{10}\"\noutersolnum=\"{11}\"\ninterp=\"{12}\"\nt=\"{13}\"";
            }
        }


        /// <summary>
        /// Gets the properties evalpoint.
        /// </summary>
        public string PropertiesEvalpoint {
            get {
                // Comma-separated name=type list read by DialogProperties; names must be unique
                // and neither names nor types may contain ',' or '='.
                return "expr=PropString,dataset=PropString,idx=PropIntArray,looplevelinput=PropString,looplevelindices=PropDoubleMatrix,looplevel=PropDoubleMatrix,innerinput=PropString,outerinput=PropString,solnumindices=PropIntArray,outersolnumindices=PropIntArray,solnum=PropIntArray,outersolnum=PropIntArray,interp=PropStringArray,t=PropString";

            }
        }


        /// <summary>
        /// Gets the format interpolation.
        /// </summary>
        public string FormatInterpolation {
            get {
                // Placeholders are out of order: sdim takes argument {0}, the others take {1} to
                // {4}, so callers must pass sdim first.
                return "RENNETOR Interpolation\nrange=\"{1}\"\nexpr=\"{2}\"\ndataset=\"{3}\"\nparamidx=\"{4}\"\nsdim=\"{0}\"";
            }
        }


        /// <summary>
        /// Gets the properties interpolation.
        /// </summary>
        public string PropertiesInterpolation {
            get {
                return "range=PropString,expr=PropString,dataset=PropString,paramidx=PropInt,sdim=PropInt";
            }
        }


        /// <summary>
        /// Gets the format particle.
        /// </summary>
        public string FormatParticle {
            get {
                return "RENNETOR Particle\ndataset=\"{0}\"\nexpr=\"{1}\"\nposition=\"{2}\"\nvelocity=\"{3}\"\nnumber=\"{4}\"\nt=\"{5}\"";
            }
        }


        /// <summary>
        /// Gets the properties particle.
        /// </summary>
        public string PropertiesParticle {
            get {
                return "expr=PropString,dataset=PropString,position=PropInt,velocity=PropInt,number=PropInt,t=PropString";
            }
        }


        /// <summary>
        /// Gets the name of the material properties.
        /// </summary>
        public string MaterialPropertiesName {
            get {
                return "comment=PropString,name=PropString";
            }
        }


        /// <summary>
        /// Gets the material format property.
        /// </summary>
        public string MaterialFormatProperty {
            get {
                return "RENNETOR Property\ncomment=\"{0}\"\napiname=\"{1}\"\npropertygroup=\"{2}\"\nunit=\"{3}\"";
            }

        }


        /// <summary>
        /// Gets the material format name.
        /// </summary>
        public string MaterialFormatName {
            get {
                return "RENNETOR Name\ncomment=\"{0}\"\nname=\"{1}\"";
            }
        }


        /// <summary>
        /// Gets the material format property2.
        /// </summary>
        public string MaterialFormatProperty2 {
            get {
                return "RENNETOR Property\ncomment=\"{0}\"\napiname=\"{1}\"\npropertygroup=\"{2}\"\nunit=\"{3}\"\nconstant=\"{4}\"";
            }

        }


        /// <summary>
        /// Gets the material properties property.
        /// </summary>
        public string MaterialPropertiesProperty {
            get {
                return "comment=PropString,apiname=PropString,propertygroup=PropString,unit=PropString";
            }

        }


        /// <summary>
        /// Gets the material properties property2.
        /// </summary>
        public string MaterialPropertiesProperty2 {
            get {
                // Same as MaterialPropertiesProperty plus an integer constant entry, matching the
                // fifth placeholder of MaterialFormatProperty2.
                return "comment=PropString,apiname=PropString,propertygroup=PropString,unit=PropString,constant=PropInt";
            }
        }


        /// <summary>
        /// Gets the material format model input.
        /// </summary>
        public string MaterialFormatModelInput {
            get {
                // Unlike the other material formats, the last three fields share one line,
                // separated by spaces.
                return "RENNETOR Modelinput\ncomment=\"{0}\"\n modelinput=\"{1}\" unit=\"{2}\" localproperty=\"{3}\"";
            }
        }


        /// <summary>
        /// Gets the material properties model input.
        /// </summary>
        public string MaterialPropertiesModelInput {
            get {
                return "comment=PropString,modelinput=PropString,unit=PropString,localproperty=PropString";
            }
        }


        /// <summary>
        /// Gets the parameter expression error.
        /// </summary>
        public string ParameterExpressionError {
            get {
                return "Error: Invalid Parameter Expression \n{0}";
            }
        }


        /// <summary>
        /// Gets the solver sweep max elements.
        /// </summary>
        public int SolverSweepMaxElements {
            get {
                // Upper limit on the number of elements in a solver sweep.
                return 100;
            }
        }


        /// <summary>
        /// Gets the bitmap default width.
        /// </summary>
        public int BitmapDefaultWidth {
            get {
                return 300;
            }
        }


        /// <summary>
        /// Gets the height of the bitmap default.
        /// </summary>
        public int BitmapDefaultHeight {
            get {
                return 200;
            }
        }


        /// <summary>
        /// Gets the excel custom UIXMLSchema.
        /// </summary>
        public string ExcelCustomUIXMLSchema {
            get {
                return "<menu xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\" >";
            }
        }


        /// <summary>
        /// Gets the rennetor helpdesk help file.
        /// </summary>
        public string RennetorHelpdeskHelpFile {
            get {
                return @"doc\html\rennetor\helpdesk.htm";
            }
        }


        /// <summary>
        /// Gets the rennetor root path if RENNETOR is installed.
        /// </summary>
        public string RennetorInstalledRoot {
            get {
                // Fixed fallback root used only for documentation lookup, when neither registry
                // value points to documentation.
                return @"c:\Program Files\RENNETOR\RENNETOR53";
            }
        }


        /// <summary>
        /// Gets the rennetor LiveLink for excel index.
        /// </summary>
        public string LiveLinkForExcelHtmlHelpIndex {
            get {
                return @"doc\html\llexcel\index.htm";
            }
        }


        /// <summary>
        /// Gets the name range prefix.
        /// </summary>
        public string NameRangePrefix {
            get {
                // Combined with NameRangePadding, count 1 becomes LLfEx_0001 and count 12 becomes
                // LLfEx_0012.
                return "LLfEx_";
            }
        }


        /// <summary>
        /// Gets the name range padding (total number of digits).
        /// The count number is always padded with this number of zeros.
        /// 
        /// Example: # 1 -> LLfEx_0001
        /// </summary>
        public int NameRangePadding {
            get {
                return 4;
            }
        }


        /// <summary>
        /// Gets the model inputs file.
        /// </summary>
        public string ModelInputsFile {
            get {
                return "modelinputs.txt";
            }
        }


        /// <summary>
        /// Gets the material properties data file.
        /// </summary>
        public string MaterialPropertiesDataFile {
            get {
                return "props.txt";
            }
        }


        /// <summary>
        /// Gets the RENNETOR model file export comment.
        /// </summary>
        public string RennetorModelComment {
            get {
                return "{0}\nfilename=\"{1}\"\nmodeldatemodified=\"{2}\"\ndateimport=\"{3}\"";
            }
        }


        /// <summary>
        /// Gets the RENNETOR model file export comment with named range.
        /// </summary>
        public string RennetorModelAndRangeComment {
            get {
                // Extends RennetorModelComment with arguments {4} to {7}, so {0} to {3} must be
                // passed in the same order in both.
                return "{0}\nfilename=\"{1}\"\nmodeldatemodified=\"{2}\"\ndateimport=\"{3}\"\nnamedrange=\"{4}\"\nstartrange=\"{5}\"\nendrange=\"{6}\"\nheader=\"{7}\"";
            }
        }


        /// <summary>
        /// Gets the rennetor online documentation URL.
        /// </summary>
        public string RennetorOnlineDocumentation {
            get {
                // {0} is filled with a version segment such as RennetorV.
                return "https://doc.rennetor.com/{0}/docserver/doc";
            }
        }
    }
}
