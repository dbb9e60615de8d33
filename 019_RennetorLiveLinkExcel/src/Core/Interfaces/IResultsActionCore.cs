
/*
 * Declares result retrieval from a model service: point evaluations selected by solution number or
 * by loop level, derived values, interpolation at coordinates, particle data and table data, each
 * keyed by tags or dataset names. The Get methods return void, and results are exposed through the
 * Data and Headers properties. CreatePointEvalutation returns a string, and RemovePointEvaluation
 * takes a tag.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IResultsActionCore
    {
        
        /// <summary>
        /// Only the model service, expression, dataset and idxp1 are required; the loop-level
        /// arguments default to null.
        /// </summary>
        void GetEvalPointLoopLevel(IRennetorModelService rennetorModelService, string expr,
            string dataset, int[] idxp1, string looplevelinput = null, double[][] looplevelindices = null,
            double[][] looplevel = null, string[] interp = null);

        void GetEvalPointSolNum(IRennetorModelService rennetorModelService, string expr,
            string dataset, int[] idxp1, string innerinput = null, string outerinput = null,
            int[] solnumindices = null, int[] outersolnumindices = null, int[] solnum = null, int[] outersolnum = null,
            string t = null);
        
        void RemovePointEvaluation(IRennetorModelService rennetorModelService, string tag);
        string CreatePointEvalutation(IRennetorModelService rennetorModelService, string dataset);
        double[][] Data { get; }
        string[] Headers { get; }

        void GetDerivedData(IRennetorModelService rennetorModelService, string tag);

        /// <summary>
        /// coord is a jagged coordinate array, and paramidx selects a parameter index.
        /// </summary>
        void GetInterpolation(double[][] coord, IRennetorModelService rennetorModelService, string datasettag,
            string text_expr, int paramidx);

        void GetParticle(IRennetorModelService rennetorModelService, string datasettag, int position, int velocity, string expr,
            int number, string t);
        void GetTableData(IRennetorModelService rennetorModelService, string tag);
    }
}
