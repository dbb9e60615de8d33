/*
 * Reads numeric result tables from the model held by an IRennetorModelService into the shared Data
 * and Headers properties, which each public Get* method overwrites as its output instead of
 * returning a value. Most methods follow the same sequence: create or reuse a numerical feature,
 * point its output at a temporary table, call setResult, read the real values and column headers,
 * then restore the settings and remove the temporary objects. Callers read Data and Headers after
 * a Get* call. A call that exits early leaves the previous values in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Core
{
    public class ResultsActionCore : IResultsActionCore
    {
        #region Singletons

        /// <summary>
        /// Result values from the most recent Get* call that reached its assignment, one inner
        /// array per table row; the protected setter limits changes to this class and subclasses.
        /// </summary>
        public double[][] Data { get; protected set; }
        /// <summary>
        /// Column labels matching Data. GetInterpolation does not assign this, so after that call
        /// it still holds labels from an earlier call.
        /// </summary>
        public string[] Headers { get; protected set; }

        #endregion

        #region Methods
        /// <summary>
        /// Copies an existing result table by tag. Data and Headers are replaced only when the
        /// table reports at least one row, so an empty table leaves both holding earlier results.
        /// </summary>
        public void GetTableData(IRennetorModelService rennetorModelService, string tag)
        {
            var rows = rennetorModelService.Model.result().table(tag).getNRows();
            if(rows > 0)
            {
                this.Data = rennetorModelService.Model.result().table(tag).getReal();
                this.Headers = rennetorModelService.Model.result().table(tag).getColumnHeaders();
            }
        }

        /// <summary>
        /// Evaluates the derived-value feature with this tag into a scratch table and stores its
        /// values and headers. It returns without touching Data or Headers when the feature's data
        /// setting is "none", or when its dataset names a solution whose type is "None".
        /// </summary>
        public void GetDerivedData(IRennetorModelService rennetorModelService, string tag)
        {

            var ds_tag = rennetorModelService.Model.result().numerical(tag).getString("data");

            if(ds_tag == "none")
            {
                // Skip because derived value plot has no data.
                return;
            }
            else
            {
                // A dataset without a "solution" property skips the type check and goes straight
                // to evaluation.
                if(rennetorModelService.Model.result().dataset(ds_tag).hasProperty("solution"))
                {
                    var solutionTag = rennetorModelService.Model.result().dataset(ds_tag).getString("solution");
                    var solType = rennetorModelService.Model.sol(solutionTag).getType();
                    if (solType == "None")
                    {
                        // Skip because derived value plot has no data.
                        return;
                    }
                }
            }

            // The feature's current output table is remembered so the feature can be pointed back
            // at it after the scratch evaluation.
            var origTableTag = rennetorModelService.Model.result().numerical(tag).getString("table");
            rennetorModelService.Model.result().numerical(tag).set("innerinput", "all");

            // Removing first clears any "internal_table" left from an earlier run, so create gets
            // the tag free and the results start from an empty table.
            rennetorModelService.Model.result().table().remove("internal_table");
            rennetorModelService.Model.result().table().create("internal_table", "Table");

            // Redirecting output to the scratch table keeps setResult from writing into the
            // feature's own table.
            rennetorModelService.Model.result().numerical(tag).set("table", "internal_table");
            rennetorModelService.Model.result().numerical(tag).setResult();

            var data = rennetorModelService.Model.result().table("internal_table").getReal();
            var headers = rennetorModelService.Model.result().table("internal_table").getColumnHeaders();

            var expr = rennetorModelService.Model.result().numerical(tag).getString("expr");

            // The third column gets the evaluated expression appended, e.g. header "Value" with
            // expr "T" becomes "Value (T)"; tables with fewer than three columns are left
            // unchanged.
            if(headers.Length >= 3)
            {
                headers[2] = String.Format("{0} ({1})", headers[2], expr);
            }

            // The original table tag is restored before the scratch table is removed, so the
            // feature is not left pointing at a deleted table.
            rennetorModelService.Model.result().numerical(tag).set("table", origTableTag);
            rennetorModelService.Model.result().table().remove("internal_table");

            this.Data = data;
            this.Headers = headers;

        }

        /// <summary>
        /// Evaluates expr at the entities in idxp1 on the given dataset through a temporary point
        /// evaluation, applying loop-level options only when they are supplied. Null or empty
        /// arguments are skipped, so the feature keeps its own defaults for those settings.
        /// </summary>
        public void GetEvalPointLoopLevel(IRennetorModelService rennetorModelService, string expr, string dataset, int[] idxp1, string looplevelinput = null, double[][] looplevelindices = null, double[][] looplevel = null, string[] interp = null)
        {
            string tag;
            NumericalFeature num;
            GetEvalPoint(rennetorModelService, expr, dataset, idxp1, out tag, out num);

            if (!string.IsNullOrWhiteSpace(looplevelinput))
            {
                num.set("looplevelinput", looplevelinput);
            }

            if (looplevelindices != null && looplevelindices.Any())
            {
                num.set("looplevelindices", looplevelindices);
            }

            if (looplevel != null && looplevel.Any())
            {
                num.set("looplevel", looplevel);
            }

            if (interp != null && interp.Any())
            {
                // Null entries are dropped before the setting is applied, e.g. {"a", null, "b"} is
                // sent as {"a", "b"}.
                num.set("interp", interp.Where(i => i != null).ToArray());
            }

            // This call also deletes the temporary feature, so none remains after the method
            // returns.
            this.SetEvalPointDataAndHeaders(rennetorModelService, tag);
        }

        /// <summary>
        /// Follows the same pattern as GetEvalPointLoopLevel but with solution-number options. Each
        /// option is set only when it is non-null and non-empty (for strings, not whitespace);
        /// otherwise the feature default applies.
        /// </summary>
        public void GetEvalPointSolNum(IRennetorModelService rennetorModelService, string expr, string dataset, int[] idxp1, string innerinput = null, string outerinput = null, int[] solnumindices = null, int[] outersolnumindices = null, int[] solnum = null, int[] outersolnum = null, string t = null)
        {
            string tag;
            NumericalFeature num;
            GetEvalPoint(rennetorModelService, expr, dataset, idxp1, out tag, out num);

            if (!string.IsNullOrWhiteSpace(innerinput))
            {
                num.set("innerinput", innerinput);
            }

            if (!string.IsNullOrWhiteSpace(outerinput))
            {
                num.set("outerinput", outerinput);
            }

            if (solnumindices != null && solnumindices.Any())
            {
                num.set("solnumindices", solnumindices);
            }

            if (outersolnumindices != null && outersolnumindices.Any())
            {
                num.set("outersolnumindices", outersolnumindices);
            }

            if (solnum != null && solnum.Any())
            {
                num.set("solnum", solnum);
            }

            if (outersolnum != null && outersolnum.Any())
            {
                num.set("outersolnum", outersolnum);
            }

            if (!string.IsNullOrWhiteSpace(t))
            {
                num.set("t", t);
            }

            this.SetEvalPointDataAndHeaders(rennetorModelService, tag);
        }

        /// <summary>
        /// Creates the temporary EvalPoint feature under the fixed tag "internal_evalpoint", first
        /// removing any earlier feature with that tag. It hands back the tag and the feature so the
        /// caller can add settings before evaluation. Because the tag is fixed, each call replaces
        /// the feature prepared by the previous call.
        /// </summary>
        private static void GetEvalPoint(IRennetorModelService rennetorModelService, string expr, string dataset, int[] idxp1, out string tag, out NumericalFeature num)
        {
            tag = "internal_evalpoint";
            rennetorModelService.Model.result().numerical().remove(tag);
            num = rennetorModelService.Model.result().numerical().create(tag, "EvalPoint");
            num.set("expr", expr);
            num.set("data", dataset);
            num.selection().set(idxp1);
        }

        /// <summary>
        /// Runs the feature with the given tag into a scratch table and stores the values and
        /// headers. It then restores the feature's table setting and deletes both the scratch table
        /// and the feature itself, so callers must not reuse the tag afterwards.
        /// </summary>
        private void SetEvalPointDataAndHeaders(IRennetorModelService rennetorModelService, string tag)
        {
            var origTableTag = rennetorModelService.Model.result().numerical(tag).getString("table");

            rennetorModelService.Model.result().table().remove("internal_table");
            rennetorModelService.Model.result().table().create("internal_table", "Table");

            rennetorModelService.Model.result().numerical(tag).set("table", "internal_table");
            rennetorModelService.Model.result().numerical(tag).setResult();

            var data = rennetorModelService.Model.result().table("internal_table").getReal();
            var headers = rennetorModelService.Model.result().table("internal_table").getColumnHeaders();

            rennetorModelService.Model.result().numerical(tag).set("table", origTableTag);
            rennetorModelService.Model.result().table().remove("internal_table");
            rennetorModelService.Model.result().numerical().remove(tag);

            this.Data = data;
            this.Headers = headers;
        }

        /// <summary>
        /// Evaluates text_expr at the coordinates in coord on dataset datasettag with a temporary
        /// Interp feature, then stores the transposed result in Data.
        /// </summary>
        public void GetInterpolation(double[][] coord, IRennetorModelService rennetorModelService, string datasettag, string text_expr, int paramidx)
        {
            rennetorModelService.Model.result().numerical().remove("internal_interp");

            var num = rennetorModelService.Model.result().numerical().create("internal_interp", "Interp");

            num.setInterpolationCoordinates(coord);
            num.set("data", datasettag);
            num.set("expr", text_expr);
            num.set("coorderr", "off");
            num.selection().all();

            var paramSweepInfo = new ParamSweepInfo(rennetorModelService);

            paramSweepInfo.GetSweepInfo(datasettag);
            string[] sol = paramSweepInfo.Sol;

            // The outer solution is set only when the dataset's sweep reports more than one
            // solution and paramidx is positive. In any other case, for example paramidx 0, the
            // feature's default applies.
            if (sol.Length > 1 && paramidx > 0)
            {
                num.set("outersolnum", paramidx);
            }

            // The feature is removed right after reading and before transposing, so no temporary
            // feature survives the call.
            var data = num.getData(0);

            rennetorModelService.Model.result().numerical().remove("internal_interp");

            IDataFormatter dataFormatter = new DataFormatter();

            // Rows and columns of Data are swapped relative to the layout that getData returns.
            data = dataFormatter.transpose(data);

            this.Data = data;
        }

        /// <summary>
        /// Builds a long-format particle table with one output row per time step and particle. Its
        /// columns are time, particle number, then the optional position components, velocity
        /// components and one expression value. position and velocity are compared with 1 as
        /// switches, and they also multiply n in the column count.
        /// </summary>
        public void GetParticle(IRennetorModelService rennetorModelService, string datasettag, int position, int velocity, string expr, int number, string t)
        {
            // uniquetag supplies tags that do not clash with existing features and tables; both
            // objects are removed at the end of the method.
            var num_tag = rennetorModelService.Model.result().numerical().uniquetag("par");
            rennetorModelService.Model.result().numerical().create(num_tag, "Particle");

            var tbl_tag = rennetorModelService.Model.result().table().uniquetag("tbl");
            rennetorModelService.Model.result().table().create(tbl_tag, "Table");

            // The number of position names on the dataset sets n, the count of components
            // evaluated for each quantity.
            var posdof = rennetorModelService.Model.result().dataset(datasettag).getStringArray("posdof");
            var posdof_out = new string[] { "x", "y", "z" };
            var veldof_out = new string[] { "u", "v", "w" };

            int n = posdof.Length;
            int time_steps = 0;
            int particle_steps = 0;

            rennetorModelService.Model.result().numerical(num_tag).set("evaluate", "number");
            rennetorModelService.Model.result().numerical(num_tag).set("number", number);
            if(!string.IsNullOrWhiteSpace(t))
            {
                rennetorModelService.Model.result().numerical(num_tag).set("t", t);
            }

            double[][][] posd = null;

            if (position == 1)
            {
                posd = new double[n][][];
                for (int i = 0; i < n; i++)
                {
                    // Each component is evaluated separately. The resulting table has one row per
                    // time step, with column 0 holding the time and columns 1 onward holding one
                    // value per particle.
                    rennetorModelService.Model.result().numerical(num_tag).set("expr", posdof[i]);
                    rennetorModelService.Model.result().numerical(num_tag).set("table", tbl_tag);
                    rennetorModelService.Model.result().numerical(num_tag).setResult();
                    var posd1 = rennetorModelService.Model.result().table(tbl_tag).getReal();
                    time_steps = posd1.Length;
                    // time_steps and particle_steps come from whichever quantity was evaluated
                    // last, so every quantity is expected to produce the same table shape.
                    particle_steps = posd1[0].Length - 1;
                    posd[i] = posd1;
                    // Clearing the rows after each read lets the next setResult fill the same
                    // table from empty.
                    rennetorModelService.Model.result().table(tbl_tag).clearTableData();
                }
            }

            double[][][] veld = null;

            if (velocity == 1)
            {
                veld = new double[n][][];
                for (int i = 0; i < n; i++)
                {
                    // The velocity expression is the position name with "t" appended, e.g. "p"
                    // becomes "pt".
                    rennetorModelService.Model.result().numerical(num_tag).set("expr", posdof[i] + "t");
                    rennetorModelService.Model.result().numerical(num_tag).set("table", tbl_tag);
                    rennetorModelService.Model.result().numerical(num_tag).setResult();
                    var veld1 = rennetorModelService.Model.result().table(tbl_tag).getReal();
                    time_steps = veld1.Length;
                    particle_steps = veld1[0].Length - 1;
                    veld[i] = veld1;
                    rennetorModelService.Model.result().table(tbl_tag).clearTableData();
                }
            }

            double[][] expr_out = null;

            // An empty expr adds no expression column.
            if (expr.Length > 0)
            {
                rennetorModelService.Model.result().numerical(num_tag).set("expr", expr);
                rennetorModelService.Model.result().numerical(num_tag).set("table", tbl_tag);
                rennetorModelService.Model.result().numerical(num_tag).setResult();
                expr_out = rennetorModelService.Model.result().table(tbl_tag).getReal();
                time_steps = expr_out.Length;
                particle_steps = expr_out[0].Length - 1;
                rennetorModelService.Model.result().table(tbl_tag).clearTableData();
            }

            // Example: n = 3, position = 1, velocity = 0 and expr "T", with 2 time steps and 4
            // particles, gives 8 rows of 3 + 0 + 1 + 2 = 6 columns.
            int ndata = time_steps * particle_steps;
            int nheaders = n * position + n * velocity + (expr.Length > 0 ? 1 : 0) + 2;

            double[][] data_out = new double[ndata][];

            for (int i = 0; i < time_steps; i++)
            {
                for (int j = 0; j < particle_steps; j++)
                {
                    double[] data_out1 = new Double[nheaders];
                    // Particle numbers in column 1 are 1-based, taken from j + 1.
                    data_out1[1] = j + 1;
                    int myn = 2;

                    if (position == 1)
                    {
                        // Column 0 is overwritten by each active quantity's time column in turn,
                        // so the last active quantity supplies the stored time.
                        data_out1[0] = posd[0][i][0];
                        for (int k = 0; k < n; k++)
                        {
                            data_out1[myn + k] = posd[k][i][j + 1];
                        }
                        myn = myn + n;
                    }

                    if (velocity == 1)
                    {
                        data_out1[0] = veld[0][i][0];
                        for (int k = 0; k < n; k++)
                        {
                            data_out1[myn + k] = veld[k][i][j + 1];
                        }
                        myn += n;
                    }

                    if (expr.Length > 0)
                    {
                        data_out1[0] = expr_out[i][0];
                        data_out1[myn] = expr_out[i][j + 1];
                    }
                    // Rows are grouped by particle, because the index i + j * time_steps places
                    // all time steps of particle 1 first. With 2 time steps, time step i = 1 of
                    // the third particle (j = 2) lands at row 1 + 2 * 2 = 5.
                    data_out[i + j * time_steps] = data_out1;
                }
            }

            List<string> headers = new List<string>();

            headers.Add("time");
            headers.Add("Particle");

            // Header labels are the fixed x, y, z and u, v, w by component position, not the
            // dataset's own position names.
            if (position == 1)
            {
                for (int k = 0; k < n; k++)
                {
                    headers.Add(posdof_out[k]);
                }
            }

            if (velocity == 1)
            {
                for (int k = 0; k < n; k++)
                {
                    headers.Add(veldof_out[k]);
                }
            }

            if (expr.Length > 0)
            {
                headers.Add(expr);
            }

            // Results are assigned before the temporary feature and table are removed.
            this.Data = data_out;
            this.Headers = headers.ToArray();

            rennetorModelService.Model.result().numerical().remove(num_tag);
            rennetorModelService.Model.result().table().remove(tbl_tag);

        }

        /// <summary>
        /// Creates an EvalPoint feature on dataset under a fresh tag that starts with "internal_"
        /// and returns that tag. The feature stays in the model until RemovePointEvaluation is
        /// called with the same tag.
        /// </summary>
        public string CreatePointEvalutation(IRennetorModelService rennetorModelService, string dataset)
        {
            var numTag = rennetorModelService.Model.result().numerical().uniquetag("internal_");

            var num = rennetorModelService.Model.result().numerical().create(numTag, "EvalPoint");

            num.set("data", dataset);

            return numTag;
        }

        public void RemovePointEvaluation(IRennetorModelService rennetorModelService, string tag)
        {
            rennetorModelService.Model.result().numerical().remove(tag);
        }

        #endregion
    }
}
