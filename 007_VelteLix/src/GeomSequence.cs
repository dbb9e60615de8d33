/*
 * Declares a geometry sequence with a GeomFeatureList run through run, run(fTag), runAll,
 * runCurrent and runPre(fTag). It exposes selections, measurements and export. Through GeomInfo it
 * also answers the topology and evaluation queries. Units, tolerances and flags use paired getter
 * and setter overloads, and file, insert and link calls connect it to files and other sequences.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomSequence : GeomContainer, GeomInfo, ModelEntity, PrimitiveModelEntity
    {
        /// <summary>
        /// The absRepairTol and repairTol setters return void, unlike lengthUnit(string) and
        /// angularUnit(string), which return GeomSequence, so tolerance calls cannot be chained.
        /// </summary>
        double absRepairTol();
        void absRepairTol(double absrepairtol);
        string angularUnit();
        GeomSequence angularUnit(string angularUnit);
        string autoRebuild();
        GeomSequence autoRebuild(string auto);
        GeomSequence axisymmetric(bool isaxi);
        string commentsInFile();
        GeomFeature create(string tag, string type);
        string current();
        /// <summary>
        /// commentsInFile, dateModifiedInFile, labelInFile, tagInFile and versionInFile are string
        /// getters; only tagInFile also has an overload returning the sequence.
        /// </summary>
        string dateModifiedInFile();
        GeomDefeature defeaturing(string tag);
        void delete(string[] obj);
        /// <summary>
        /// export() returns a GeomExport settings object, while export(filename) and
        /// exportFinal(filename) each return a string.
        /// </summary>
        GeomExport export();
        string export(string filename);
        string exportFinal(string filename);
        GeomFeatureList feature();
        GeomFeature feature(string fTag);
        string filename();
        void filename(string filename);
        string geomRep();
        GeomSequence geomRep(string geomrep);
        double geomScaleFactor();
        ModelParam inputParam();
        void insertFile(string filename, string sequencename);
        void insertSequence(string modeltag, string sequencename);
        bool isAxisymmetric();
        string labelInFile();
        string lengthUnit();
        GeomSequence lengthUnit(string lengthUnit);
        bool linked();
        bool loaded();
        ModelParam localParam();
        GeomMeasure measure();
        GeomMeasureFinal measureFinal();
        /// <summary>
        /// move and the two scale overloads take object names. scale takes either a double or a
        /// double[] factor together with a center array.
        /// </summary>
        void move(string[] obj, double[] dist);
        GeomObject obj(string name);
        string[] objectNames();
        bool partVariant();
        GeomSequence partVariant(bool isPartVariant);
        string[] problems();
        void relink();
        void reload();
        double repairTol();
        void repairTol(double repairtol);
        string repairTolType();
        void repairTolType(string repairtoltype);
        /// <summary>
        /// run() returns void, while run(fTag), runAll, runCurrent and runPre return the sequence
        /// for chaining.
        /// </summary>
        void run();
        GeomSequence run(string fTag);
        GeomSequence runAll();
        GeomSequence runCurrent();
        GeomSequence runPre(string fTag);
        void scale(string[] obj, double factor, double[] center);
        void scale(string[] obj, double[] factor, double[] center);
        bool scaleUnitValue();
        GeomSequence scaleUnitValue(bool scale);
        GeomObjectSelectionFeatureList selection();
        GeomObjectSelectionFeature selection(string selTag);
        void setGeom(string fileName);
        GeomSequence stepInto(string partInstanceTag);
        string tagInFile();
        GeomSequence tagInFile(string tag);
        string versionInFile();
    }
}
