/*
 * Declares geometry export settings as get/set pairs for ACIS version, compatibility, length unit
 * and STL format, with selection() returning a GeomObjectSelection.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomExport : ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        string getAcisVersion();
        string getCompat();
        string getLengthUnit();
        string getSTLFormat();
        GeomObjectSelection selection();
        void setAcisVersion(string version);
        void setCompat(string value);
        void setLengthUnit(string value);
        void setSTLFormat(string value);
    }
}
