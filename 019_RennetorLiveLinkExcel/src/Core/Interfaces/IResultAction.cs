/*
 * Extends the core result retrieval with Action variants that also take the target Excel range.
 * These cover point evaluations by solution number or by loop level, derived values,
 * interpolation, particle data and tables, plus clearing and re-evaluating all derived values. The
 * Action signatures follow the core Get methods with the range added first, and their optional
 * arguments default to null. The interface also extends IDisposable.
 */
using System;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IResultAction : IResultsActionCore, IDisposable {
        void EvalPointSolNumAction(Range range, IRennetorModelService rennetorModelService, string expr,
            string dataset, int[] idxp1, string innerinput = null, string outerinput = null, int[] solnumindices = null,
            int[] outersolnumindices = null, int[] solnum = null, int[] outersolnum = null, string t = null);

        void EvalPointLoopLevelAction(Range range, IRennetorModelService rennetorModelService, string expr,
            string dataset, int[] idxp1, string looplevelinput = null, double[][] looplevelindices = null,
            double[][] looplevel = null, string[] interp = null);

        void DerivedAction(Range range, IRennetorModelService rennetorModelService, string numericalTag);

        /// <summary>
        /// GetInterpolation takes coordinates; this variant takes the range as text and adds an
        /// includeHeader flag.
        /// </summary>
        void InterpolationAction(Range range, IRennetorModelService rennetorModelService, string text_range, string datasetTag,
            string text_expr, int paramidx, bool includeHeader);

        void ParticleAction(Range range, IRennetorModelService rennetorModelService, string datasetTag, int position, int velocity, string expr, int number, string t);
        void TableAction(Range range, IRennetorModelService rennetorModelService, string tableTag);
        void ClearAndEvaluateAllDerivedValues(IRennetorModelService rennetorModelService);
    }
}
