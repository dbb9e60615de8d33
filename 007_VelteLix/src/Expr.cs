using VelteLix.PhysicsPkg;
namespace VelteLix
{
    /// <summary>
    /// Expression table that can round-trip to delimited text or to spreadsheet sheet ranges.
    /// </summary>
    public interface Expr : ExpressionEntity, SelectionEntity, SelectionContainer, StudyContainer, ExpressionBase, ModelEntity, PrimitiveModelEntity
    {
        void loadFile(string path);
        /// <summary>
        /// A char delimiter selects delimited text; the sheet and range strings select a
        /// spreadsheet region.
        /// </summary>
        void loadFile(string path, char delim);
        void loadFile(string path, string sheet, string range);
        /// <summary>
        /// separateUnitColumns controls whether units are kept in their own columns. Pass the same
        /// value to loadFile and saveFile for a matching round trip.
        /// </summary>
        void loadFile(string path, char delim, bool separateUnitColumns);
        void loadFile(string path, string sheet, string range, bool separateUnitColumns);
        void saveFile(string path);
        void saveFile(string path, char delim);
        void saveFile(string path, char delim, bool separateUnitColumns);
        /// <summary>
        /// includeHeaders and overwrite apply only to the sheet-based overloads; the text overloads
        /// have no such flags.
        /// </summary>
        void saveFile(string path, string sheet, string range, bool includeHeaders, bool overwrite);
        void saveFile(string path, string sheet, string range, bool includeHeaders, bool overwrite, bool separateUnitColumns);
        XDLocalSelection selection();
    }
}
