/*
 * Wraps one VelteLix.Model and answers a COM client's questions about it: which result datasets,
 * numerical evaluations, particle datasets, functions, load cases and sweeps exist, and what
 * solution data sits behind a plot group or evaluation. The type-data path starts at
 * GetPlotTypeData or one of the GetEvaluationTypeData entry points. Each fills a fresh
 * ResultTypeData by calling SetResultGroupProperties, SetStudyProperties, SetSolution and
 * SetTypeDataValues in that order, because later steps read what earlier ones stored. The only
 * state is the model passed to the constructor, though GetEvaluationTypeDataFromDataset briefly
 * adds an "internal_"-prefixed numerical feature to it, and GetNames and NumericalTagsCount skip
 * such tags. Many query methods catch exceptions, write them to debug output and return null,
 * zero, false or an empty array instead.
 */
using Rennetor.LiveLink.Excel.Core.Interfaces;
using RallaVik;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM callers reach this
    /// object only through IRennetorModelService, and the Guid gives the class a fixed COM class
    /// identifier.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B0183131-BE58-49CD-8B11-21D3FF95F8E7")]
    public class RennetorModelService : IRennetorModelService
    {
        /// <summary>
        /// The model every query reads from; it is set once in the constructor and never replaced.
        /// </summary>
        private readonly VelteLix.Model _Model;
        public VelteLix.Model Model { get { return _Model; } }

        /// <summary>
        /// Rejects a null model up front, so every other method can dereference Model without its
        /// own null check.
        /// </summary>
        public RennetorModelService(VelteLix.Model model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _Model = model;
        }

        /// <summary>
        /// Returns the tags of result datasets whose type equals datasettype exactly (a
        /// case-sensitive string comparison) and whose geometry can be read; the filter and
        /// iteration order match GetResultDatasetNames, so element i of both arrays describes the
        /// same dataset while the model is unchanged.
        /// </summary>
        public string[] GetTags(string datasettype)
        {
            string[] tags = Model.result().dataset().tags();

            var SParameters = new List<string>();

            foreach (string tag in tags)
            {
                // GetResultDatasetGeom turns any failure into null, so a dataset whose "geom"
                // property cannot be read is dropped silently rather than stopping the listing.
                if (
                    ((VelteLix.PropFeature)Model.result().dataset(tag)).getType() == datasettype &&
                        GetResultDatasetGeom(tag) != null
                )
                {
                    SParameters.Add(tag);
                }
            }
            return SParameters.ToArray();
        }

        public string GetModelThumbnail()
        {
            return Model.getThumbnail();
        }

        /// <summary>
        /// Uses the same filter as GetTags but formats each entry as "name (tag)". For example, a
        /// dataset named "N" with tag "dset2" yields "N (dset2)".
        /// </summary>
        public string[] GetResultDatasetNames(string datasettype)
        {
            string[] tags = Model.result().dataset().tags();
            var SParameters = new List<string>();
            foreach (string tag in tags)
            {
                if (
                    ((VelteLix.PropFeature)Model.result().dataset(tag)).getType() == datasettype &&
                        GetResultDatasetGeom(tag) != null
                )
                {
                    SParameters.Add(String.Format("{0} ({1})", Model.result().dataset(tag).name(), tag));
                }
            }
            return SParameters.ToArray();
        }

        // Returns the geometry tag for the given result dataset.
        public string GetResultDatasetGeom(string dataset)
        {
            // Null doubles as the "no usable geometry" signal that GetTags, GetResultDatasetNames
            // and GetPoints test for.
            string geom = null;
            try
            {
                geom = ((VelteLix.PropFeature)Model.result().dataset(dataset)).getString("geom");
            }
            catch (CsServerException cex)
            {
                // Server exceptions carry a message resource as well as a message, so both are
                // logged before the lookup is reported as null.
                Debug.WriteLine(String.Format("GetResultDatasetGeom threw a CsServerException: {0} : {1}", cex.MessageResource,
                    cex.Message));
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
                return null;
            }
            return geom;
        }

        /// <summary>
        /// Returns one 1-based label per vertex of the dataset's geometry, or null when the dataset
        /// has no readable geometry tag.
        /// </summary>
        public string[] GetPoints(string dataset)
        {
            var geom = GetResultDatasetGeom(dataset);

            if (geom == null)
                return null;

            // The cast to GeomInfo is not inside a try, so a geometry object of another kind
            // throws to the caller.
            var numPoints = ((VelteLix.GeomInfo)Model.geom(geom)).getNVertices();

            var output = new string[numPoints];
            // Labels are the vertex positions counted from one, so a geometry with 3 vertices
            // gives "1", "2", "3", and one with 0 vertices gives an empty array.
            for (var i = 0; i < numPoints; i++)
            {
                output[i] = (i+1).ToString();
            }

            return output;
        }

        /// <summary>
        /// Returns the tags of EvalPoint numerical features whose "data" property names this
        /// dataset; the LINQ query is deferred, so the model is read only when the caller
        /// enumerates the result.
        /// </summary>
        public IEnumerable<string> GetPointEvaluations(string dataset)
        {
            var Evaluations = Model.result().numerical();
            return Evaluations.Where(f => f.getType() == "EvalPoint" && (f.getString("data") == dataset)).Select(f => f.tag());
        }


        // This method runs through the datasets and returns true if any of them has data, and where
        // if you checkForGeom is true, they must have a geometry that is not null
        public bool AnySolutionData(bool checkforgeom)
        {
            // Scans every result dataset of type "Solution" and stops at the first one whose
            // solution has a type other than "None". Unlike GetResultDatasetGeom, nothing here
            // catches exceptions, so a failing model call reaches the caller.
            string[] tags = Model.result().dataset().tags();
            foreach (string tag in tags)
            {
                if (((VelteLix.PropFeature)Model.result().dataset(tag)).getType() == "Solution")
                {
                    string geomTag = ((VelteLix.PropFeature)Model.result().dataset(tag)).getString("geom");
                    // When checkforgeom is false the geometry tag is ignored; when true, a dataset
                    // with a null "geom" is skipped and the scan moves on.
                    if ((!checkforgeom) || (geomTag != null))
                    {
                        string solutionTag = ((VelteLix.PropFeature)Model.result().dataset(tag)).getString("solution");
                        string solutionType = Model.sol(solutionTag).getType();
                        // A solution type of "None" counts as having no data, so only solved
                        // solutions make the method return true.
                        if (solutionType != "None")
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies plot-group or evaluation properties into plotTypeData, one property at a time and
        /// only when the feature has it, so absent properties leave the ResultTypeData defaults
        /// untouched. SetSolution later reads LoopLevel, which is why callers run this method
        /// before it.
        /// </summary>
        private void SetResultGroupProperties<T>(ResultTypeData plotTypeData, T feature)
            where T : VelteLix.PropFeature
        {
            if (feature.hasProperty("solrepresentation"))
            {
                plotTypeData.SolRepresentation = feature.getString("solrepresentation");
            }

            if (feature.hasProperty("solvertype"))
            {
                plotTypeData.SolverType = feature.getString("solvertype");
            }

            if (feature.hasProperty("outersolnum"))
            {
                // outersolnum may be stored as a scalar or an array; both end up as an int array,
                // so a scalar 4 becomes { 4 }.
                if (feature.getValueType("outersolnum") == "IntArray")
                {
                    plotTypeData.OuterSolNum = feature.getIntArray("outersolnum");
                }
                else
                {
                    plotTypeData.OuterSolNum = new int[] { feature.getInt("outersolnum") };
                }
            }

            if (feature.hasProperty("innerinput"))
            {
                plotTypeData.InnerInput = feature.getString("innerinput");
                // The allowed values are read next to the current value so the client can offer
                // the valid choices for this input.
                plotTypeData.InnerInputAllowedValues = feature.getAllowedPropertyValues("innerinput");
            }

            if (feature.hasProperty("outerinput"))
            {
                plotTypeData.OuterInput = feature.getString("outerinput");
                plotTypeData.OuterInputAllowedValues = feature.getAllowedPropertyValues("outerinput");
            }

            if (feature.hasProperty("outersolnumindices"))
            {
                plotTypeData.OuterSolNumIndicies = feature.getIntArray("outersolnumindices");
            }

            if (feature.hasProperty("solnumindices"))
            {
                plotTypeData.SolnumIndices = feature.getIntArray("solnumindices");
            }

            if (feature.hasProperty("solnum"))
            {
                // Like outersolnum, a scalar solnum is wrapped into a one-element array, so
                // callers always get an int array.
                if (feature.getValueType("solnum") == "IntArray")
                {
                    plotTypeData.SolNum = feature.getIntArray("solnum");
                }
                else
                {
                    plotTypeData.SolNum = new int[] { feature.getInt("solnum") };
                }
                plotTypeData.SolNumAllowedValues = feature.getAllowedPropertyValues("solnum");
            }

            if (feature.hasProperty("looplevel"))
            {
                var loopLevelValueType = feature.getValueType("looplevel");
                if (loopLevelValueType == "StringArray")
                {
                    plotTypeData.LoopLevel = feature.getStringArray("looplevel")
                        .Select(str => new[] { Convert.ToDouble(str) })
                        .ToArray();
                }
                else
                {
                    plotTypeData.LoopLevel = feature.getDoubleMatrix("looplevel");
                }
            }

            if (feature.hasProperty("showlooplevel"))
            {
                plotTypeData.ShowLoopLevel = feature.getStringArray("showlooplevel");
            }

            if (feature.hasProperty("looplevelinput"))
            {
                plotTypeData.LoopLevelInput = feature.getString("looplevelinput");
                plotTypeData.LoopLevelInputAllowedValues = feature.getAllowedPropertyValues("looplevelinput");
            }

            if (feature.hasProperty("looplevelindices"))
            {
                plotTypeData.LooplevelIndices = feature.getDoubleMatrix("looplevelindices");
            }


            #region Solution Loading
            // A failure reading interp is only logged, leaving Interp unset while the remaining
            // properties still load.
            if (feature.hasProperty("interp"))
            {
                try
                {
                    plotTypeData.Interp = feature.getStringArray("interp");
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex);
                }
            }

            if (feature.hasProperty("showinterp"))
            {
                plotTypeData.ShowInterp = feature.getStringArray("showinterp");
            }

            if (feature.hasProperty("t"))
            {
                // T is set to an empty string first so that, if getString throws, T holds ""
                // rather than staying unset.
                plotTypeData.T = string.Empty;
                try
                {
                    plotTypeData.T = feature.getString("t");
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex);
                }
            }

            if (feature.hasProperty("timeinterp"))
            {
                plotTypeData.TimeInterp = feature.getString("timeinterp");
            }


            #endregion Result Plot Properties Loading
        }

        /// <summary>
        /// Adds one StudyFeatureProperties entry to plotTypeData.StudyFeatures for each feature of
        /// the study the solution belongs to, in the study's feature order. SetTypeDataValues reads
        /// these entries in its "Parametric" case, so this must run first.
        /// </summary>
        private void SetStudyProperties(ResultTypeData plotTypeData, VelteLix.SolverSequence solution)
        {
            string studyTag = solution.study();
            VelteLix.Study study = Model.study(studyTag);
            VelteLix.StudyFeatureList studyfeatures = study.feature();
            foreach (VelteLix.PropFeature pf in studyfeatures)
            {
                string _type = pf.getType();
                StudyFeatureProperties sfp = new StudyFeatureProperties();
                sfp.StudyType = _type;

                // punit may be a single string or an array; both become a string array, so "Hz"
                // turns into { "Hz" }.
                if (pf.hasProperty("punit"))
                {
                    if (pf.getValueType("punit") == "StringArray")
                    {
                        sfp.PUnit = pf.getStringArray("punit");
                    }
                    else
                    {
                        sfp.PUnit = new string[1] { pf.getString("punit") };
                    }
                }

                if (pf.hasProperty("plistarr"))
                {
                    sfp.PlistArr = pf.getDoubleMatrix("plistarr");
                }

                if (pf.hasProperty("sweeptype"))
                {
                    sfp.SweepType = pf.getString("sweeptype");
                }

                if (pf.hasProperty("pcontinuationmode"))
                {
                    sfp.PcontinuationMode = pf.getString("pcontinuationmode");
                }

                if (pf.hasProperty("pcontinuation"))
                {
                    sfp.Pcontinuation = pf.getString("pcontinuation");
                }


                // getting some properties for Parametric
                if (pf.hasProperty("useparam"))
                {
                    sfp.UseParam = pf.getString("useparam");
                }

                if (pf.hasProperty("showuseparam"))
                {
                    sfp.ShowUseParam = pf.getString("showuseparam");
                }

                if (pf.hasProperty("pname"))
                {
                    sfp.Pname = pf.getStringArray("pname");
                }

                if (pf.hasProperty("plist"))
                {
                    sfp.Plist = pf.getDoubleArray("plist");
                }

                if (pf.hasProperty("useloadcase"))
                {
                    sfp.UseLoadCase = pf.getString("useloadcase");
                }

                if (pf.hasProperty("showtlist"))
                {
                    sfp.ShowTList = pf.getString("showtlist");
                }

                if (pf.hasProperty("usestoresel"))
                {
                    sfp.Usestoresel = pf.getString("usestoresel");
                }

                if (pf.hasProperty("loadcase"))
                {
                    // Each load case is paired with its 1-based position as a string: { "lcA",
                    // "lcB" } becomes ("lcA", "1") and ("lcB", "2"), with the load case in Item1
                    // and the position in Item2.
                    var studyFeatureParameterValues = pf.getStringArray("loadcase");
                    if (studyFeatureParameterValues.Any())
                    {
                        plotTypeData.LoadCases = studyFeatureParameterValues
                            .Zip(Enumerable.Range(1, studyFeatureParameterValues.Count())
                            .Select(label => (label).ToString())
                            .ToArray(), (label, value) => new Tuple<string, string>(label, value))
                            .ToArray();

                        // plotTypeData.LoadCases is assigned for each feature that has a non-empty
                        // loadcase list, so when several features have one, the last in study
                        // order is what plotTypeData keeps, while each sfp keeps its own.
                        sfp.LoadCases = plotTypeData.LoadCases;
                    }
                }
                if (pf.hasProperty("eigunit"))
                {
                    sfp.EigUnit = pf.getString("eigunit");
                }

                // Each study feature's entry is appended whether or not any of the optional
                // properties above were present, so StudyFeatures has one entry per study feature.
                plotTypeData.StudyFeatures.Add(sfp);
            }
        }

        /// <summary>
        /// Copies parameter values, parameter names and solution-info level data from the solver
        /// sequence into plotTypeData. It recurses once for each outer solution number, and for
        /// every level it adds one entry to each of four parallel lists.
        /// </summary>
        public void SetSolution(ResultTypeData plotTypeData, VelteLix.SolverSequence solution)
        {
            plotTypeData.PVals = solution.getPVals();
            plotTypeData.PValsImag = solution.getPValsImag();
            plotTypeData.IsRealPVals = solution.isRealPVals();
            plotTypeData.ParamNames = solution.getParamNames();
            plotTypeData.ParamVals = solution.getParamVals();

            #region parametric sweeps

            // ParametricSweep repeats the parameter names and values already stored above, grouped
            // into a single object.
            plotTypeData.ParametricSweep = new ParametricSweep()
            {
                ParamNames = solution.getParamNames(),
                ParamVals = solution.getParamVals()
            };

            #endregion

            // Jobsequence Sweeps
            var solutioninfo = solution.getSolutioninfo();

            plotTypeData.LevelNames = solutioninfo.getLevelNames();
            plotTypeData.PNamesOuter = solutioninfo.getPNamesOuter();
            plotTypeData.PUnitsOuter = solutioninfo.getPUnitsOuter();
            plotTypeData.JobSequenceParametricSweep = new JobSequenceParametricSweep()
            {
                PNamesOuter = solutioninfo.getPNamesOuter(),
                PUnitsOuter = solutioninfo.getPUnitsOuter()
            };


            plotTypeData.Levels = solutioninfo.getLevels();
            plotTypeData.SplitLevelNames = solutioninfo.getSplitLevelNames();
            plotTypeData.SplitLevelUnits = solutioninfo.getSplitLevelUnits();

            plotTypeData.IsStructured = solutioninfo.isStructured();

            // Each outer solution number is resolved to a solution tag, and that solution is
            // loaded into its own child ResultTypeData, which is appended to OuterSolutions in the
            // same order as OuterSolnum.
            plotTypeData.OuterSolnum = solutioninfo.getOuterSolnum();
            // Load the outer solutions
            foreach (var outerSol in plotTypeData.OuterSolnum)
            {
                var solTag = solutioninfo.getSol(outerSol);
                var solSol = Model.sol(solTag);
                var resultType = new ResultTypeData();
                plotTypeData.OuterSolutions.Add(resultType);
                // The recursive call does not run SetResultGroupProperties on the child, so
                // nothing in this method gives the child a LoopLevel, and its unstructured levels
                // are queried with an index array left at zeros.
                SetSolution(resultType, solSol);
            }

            // Builds one loop index per level from the first value of each LoopLevel row. Rows
            // beyond Levels are ignored, and levels with no row keep 0. For example, with Levels 3
            // and LoopLevel { {4}, { } }, the index is { 4, 1, 0 }.
            var LoopLevelIndex = new int[plotTypeData.Levels];
            if (plotTypeData.LoopLevel != null)
            {
                for (var i = 0; i < plotTypeData.LoopLevel.Length; i++)
                {
                    if (LoopLevelIndex.Length > i)
                    {
                        if (plotTypeData.LoopLevel[i].Any()) // check for empty double[] array
                        {
                            // Convert.ToInt32 rounds to the nearest integer with ties to even, so
                            // 2.5 gives 2 and 3.5 gives 4.
                            LoopLevelIndex[i] = Convert.ToInt32(plotTypeData.LoopLevel[i][0]);
                        }
                        else
                        {
                            LoopLevelIndex[i] = 1;
                        }
                    }
                }
            }

            for (int i=0; i < plotTypeData.Levels; i++)
            {
                double[][] vals = null;
                string[] sols = null;

                // Structured solutions are queried without loop indices. Unstructured ones need
                // the indices built above, and a failure there is only logged, leaving vals and
                // sols null for that level.
                if (plotTypeData.IsStructured)
                {
                    vals = solutioninfo.getVals(i, null);
                    sols = solutioninfo.getSolDescriptions(i, null, false, true);
                } else
                {
                    try
                    {
                        vals = solutioninfo.getVals(i, LoopLevelIndex);
                        sols = solutioninfo.getSolDescriptions(i, LoopLevelIndex, false, true);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex);
                    }
                }

                // Exactly one entry is appended to each of the four lists per level, including
                // null entries after a failure, so index i refers to level i in every list.
                plotTypeData.LevelVals.Add(vals);
                plotTypeData.SolutionDescriptions.Add(sols);
                plotTypeData.LevelDescription.Add(solutioninfo.getLevelDescription(i));
                plotTypeData.SplitName.Add(solutioninfo.getSplitName(i));
            }
        }

        // Here, we are gonna create a temporary numerical feature to grab the data
        public IResultTypeData GetEvaluationTypeDataFromDataset(string dataset)
        {
            // Create a temporary feature (get an internal tag that is unique), create an evalpoint
            var tempFeatureName = Model.result().numerical().uniquetag("internal_");
            // The numerical feature is created only to hold the dataset reference for
            // GetEvaluationTypeData; uniquetag keeps its tag from clashing with existing features.
            var num = Model.result().numerical().create(tempFeatureName, "EvalPoint");
            num.set("data", dataset);

            // Get the typedata for this feature
            var output = GetEvaluationTypeData(num, dataset);
            // The temporary feature is removed once the data is read, so it does not linger in the
            // model's numerical list.
            Model.result().numerical().remove(tempFeatureName);

            return output;
        }


        /// <summary>
        /// Looks up an existing numerical feature and reads type data for the dataset named in its
        /// "data" property.
        /// </summary>
        public IResultTypeData GetEvaluationTypeData(string evaluationTag)
        {
            var num = Model.result().numerical(evaluationTag);
            return GetEvaluationTypeData(num, num.getString("data"));

        }

        /// <summary>
        /// Runs the four fill steps in the order they depend on: group properties supply LoopLevel
        /// for SetSolution, and study features feed the "Parametric" case of SetTypeDataValues. The
        /// solution comes from the dataset's "solution" property.
        /// </summary>
        private IResultTypeData GetEvaluationTypeData(VelteLix.NumericalFeature num, string dataset)
        {
            var plotTypeData = new ResultTypeData();
            SetResultGroupProperties(plotTypeData, num);

            var solutiontag = Model.result().dataset(dataset).getString("solution");
            var solution = Model.sol(solutiontag);
            var type = solution.getType();

            SetStudyProperties(plotTypeData, solution);
            SetSolution(plotTypeData, solution);

            SetTypeDataValues(plotTypeData, solution, type);

            return plotTypeData;
        }

        /// <summary>
        /// Builds type data for one solution of a plot group. Properties come from the result
        /// feature plotGroupTag, and the solution is picked from sol by index.
        /// </summary>
        public IResultTypeData GetPlotTypeData(int index, string[] sol, string plotGroupTag)
        {
            var plotTypeData = new ResultTypeData();

            // A single-element sol is used for every index, so index 5 with { "sol1" } still picks
            // "sol1". Otherwise index selects directly, so index 2 of { "a", "b", "c" } picks "c",
            // and an index outside the array throws IndexOutOfRangeException.
            var j = (sol.Length == 1)
                ? 0
                : index;

            var solTag = sol[j];
            Debug.WriteLine(solTag);
            var type = Model.sol(solTag).getType();

            var resultpg = Model.result(plotGroupTag);
            SetResultGroupProperties(plotTypeData, resultpg);


            var solution = Model.sol(solTag);
            SetStudyProperties(plotTypeData, solution);
            SetSolution(plotTypeData, solution);
            SetTypeDataValues(plotTypeData, solution, type);

            return plotTypeData;
        }

        /// <summary>
        /// Stores the solution type and, for the known types, fills ParameterValues with display
        /// strings. "Stationary" and unknown types leave ParameterValues as it was.
        /// </summary>
        private void SetTypeDataValues(ResultTypeData plotTypeData, VelteLix.SolverSequence solverSequence, string type)
        {
            plotTypeData.Type = type;
            System.Diagnostics.Debug.WriteLine(type);

            switch (type)
            {
                case "Stationary":
                    #region values for the Stationary solution

                    // nothing to set over here
                    #endregion values for the Stationary solution
                    break;
                case "Eigenfrequency":
                    #region values for the Eigenfrequency solution

                    var values = solverSequence.getPVals();

                    // imaginary values
                    var valuesimag = solverSequence.getPValsImag();

                    // Each value is the magnitude of the complex value divided by 2π, rounded to 3
                    // decimals. For example, a real part 3 and imaginary part 4 give 5 / 6.2832 =
                    // 0.796. The imaginary array is indexed with the real array's length, so both
                    // are read as the same length.
                    var rpm = new Double[values.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Convert omega [rad/s] to 1/s
                        rpm[i] = Math.Round(Math.Sqrt(Math.Pow(values[i], 2) + Math.Pow(valuesimag[i], 2)) / (2 * Math.PI), 3);
                    }

                    var eigenvalues = new string[values.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        eigenvalues[i] = rpm[i].ToString();
                    }
                    plotTypeData.ParameterValues = eigenvalues;

                    #endregion values for the Eigenfrequency solution
                    break;

                case "Eigenvalue":
                    #region values for the Eigenvalue solution
                    // Eigenvalue and time values are shown as the plain real parameter values,
                    // with no conversion.
                    values = solverSequence.getPVals();

                    var str = new string[values.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        str[i] = values[i].ToString();
                    }

                    plotTypeData.ParameterValues = str;
                    #endregion
                    break;

                case "Time":
                    #region values for the Time dependent solution
                    values = solverSequence.getPVals();

                    str = new string[values.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        str[i] = values[i].ToString();
                    }

                    plotTypeData.ParameterValues = str;

                    #endregion
                    break;

                // Parameter values for a parametric solution come from the first "Parametric"
                // study feature with a non-empty PlistArr, when one exists. Otherwise they come
                // from the solver's real or complex parameter values.
                case "Parametric":
                    #region values for the Parametric solution
                    values = solverSequence.getPVals();

                    // there is the case when there is a combination of StudyFeatures in combination with Parametric
                    var parametricStudyFeatures = plotTypeData.StudyFeatures
                        .Where(sf => sf.StudyType == "Parametric");
                    if (parametricStudyFeatures.Any())
                    {
                        if (parametricStudyFeatures.Where(ps => ps.PlistArr != null)
                                .Any(ps => ps.PlistArr != null && ps.PlistArr.Any()))
                        {
                            str = new string[0];
                            var sf = parametricStudyFeatures.Where(ps => ps.PlistArr != null)
                                .Where(ps => ps.PlistArr != null && ps.PlistArr.Any()).FirstOrDefault();
                            var plist = sf.PlistArr;
                            var pnames = sf.Pname;
                            // With more than one parameter name, the strings are built by
                            // ContructParameterValues from the names and the parameter list, and
                            // the call is told whether the sweep type is "filled".
                            if (pnames.Length > 1)
                            {
                                str = plotTypeData.ContructParameterValues(pnames, plist, sf.SweepType == "filled");
                            }
                            else
                            {

                                // With a single name, each row of PlistArr overwrites str, so only
                                // the last row's values end up in ParameterValues.
                                foreach (var pl in plist)
                                {
                                    str = pl.Select(d => d.ToString()).ToArray();
                                }
                            }

                            plotTypeData.ParameterValues = str;
                            // Returning here skips the fallback below, so the study feature's list
                            // takes priority over the solver's parameter values.
                            return;
                        }
                    }

                    str = new string[values.Length];
                    // Real values are formatted alone, while complex values become "re + imi". For
                    // example, 1.5 and 2 give "1.5 + 2i", and an imaginary part of -2 gives "1.5 +
                    // -2i".
                    if (solverSequence.isRealPVals())
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            str[i] = values[i].ToString();
                        }
                    }
                    else
                    {
                        valuesimag = solverSequence.getPValsImag();
                        for (int i = 0; i < values.Length; i++)
                        {
                            str[i] = String.Format("{0} + {1}i", values[i], valuesimag[i]);
                        }
                    }
                    plotTypeData.ParameterValues = str;
                    #endregion
                    break;
                default:
                    System.Diagnostics.Debug.WriteLine("Unknown type: " + type);
                    break;
            }
        }

        /// <summary>
        /// Collects function tags whose type is one of the four supported types. A FunctionSwitch
        /// is not added itself; each supported sub-feature is added as "switchTag.subTag".
        /// </summary>
        public List<String> GetSupportedTags()
        {
            List<String> supportedtags = new List<String>();
            String[] supportedTypes = new[] { "Interpolation", "Analytic", "Step", "Random" };

            // Tags
            String[] functiontags = Model.func().tags();
            foreach (String tag in functiontags)
            {
                var type = Model.func(tag).getType();
                if (type == "FunctionSwitch")
                {
                    String[] subfunctiontags = Model.func(tag).feature().tags();

                    foreach (String subtag in subfunctiontags)
                    {
                        var innerType = Model.func(tag).feature(subtag).getType();
                        // The sub-feature type must match a supported type exactly; unsupported
                        // sub-features of a switch are skipped without notice.
                        if (supportedTypes.Any(s => innerType == s))
                        {
                            supportedtags.Add(String.Format("{0}.{1}", tag, subtag));
                        }
                    }
                }
                else
                if (supportedTypes.Any(s => type == s))
                {
                    supportedtags.Add(tag);
                }
            }

            return supportedtags;
        }

        /// <summary>
        /// Builds a display name for each tag from GetSupportedTags, keeping its order. A dotted
        /// tag is split at the first dot into function tag and sub-feature tag, so "sw1.int2"
        /// becomes "switchName.featureName (sw1.int2)", and a plain tag becomes "name (tag)".
        /// </summary>
        public String[] GetSupportedFeatures(List<String> supportedtags)
        {
            // Names
            String[] functionnames = new String[supportedtags.Count];

            for (int i = 0; i < supportedtags.Count; i++)
            {
                if (supportedtags[i].Contains("."))
                {
                    var dotIndex = supportedtags[i].IndexOf('.');
                    functionnames[i] = String.Format("{0}.{1} ({2})", Model.func(supportedtags[i].Substring(0, dotIndex)).name(), Model.func(supportedtags[i].Substring(0, dotIndex)).feature(supportedtags[i].Substring(dotIndex + 1)).name(), supportedtags[i]);
                }
                else
                {
                    functionnames[i] = String.Format("{0} ({1})", Model.func(supportedtags[i]).name(), supportedtags[i]);
                }
            }

            return functionnames;
        }

        /// <summary>
        /// Lists the numerical features as "name (tag)", leaving out the temporary "internal_"
        /// features and those whose data is "none". It applies the same filter as
        /// NumericalTagsCount, so the two agree on the count.
        /// </summary>
        public String[] GetNames()
        {
            String[] PlotGroupNames = new String[0];

            String[] PlotGroupTags = Model.result().numerical().tags();
            if (PlotGroupTags.Length == 0)
            {
                return PlotGroupNames;
            }

            List<String> SupportedPlotGroups = new List<string>();

            for (int i = 0; i < PlotGroupTags.Length; i++)
            {
                // Don't show the "temporary" tags that we use during processing
                if (!PlotGroupTags[i].StartsWith("internal_"))
                {
                    var dataset = Model.result().numerical(PlotGroupTags[i]).getString("data");
                    // A data value of "none" means the feature points at no dataset, so it is not
                    // offered.
                    if (dataset != "none")
                    {
                        SupportedPlotGroups.Add(String.Format("{0} ({1})", Model.result().numerical(PlotGroupTags[i]).name(), PlotGroupTags[i]));
                    }
                }
            }
            return SupportedPlotGroups.ToArray();
        }

        /// <summary>
        /// Counts the entries GetNames would return, without building the strings.
        /// </summary>
        public int NumericalTagsCount()
        {
            String[] PlotGroupTags = Model.result().numerical().tags();
            if (PlotGroupTags.Length == 0)
            {
                return 0;
            }

            int numberofnumericals = 0;
            for (int i = 0; i < PlotGroupTags.Length; i++)
            {
                // Don't show the "temporary" tags that we use during processing
                if (!PlotGroupTags[i].StartsWith("internal_"))
                {
                    var dataset = Model.result().numerical(PlotGroupTags[i]).getString("data");
                    if (dataset != "none")
                    {
                        numberofnumericals++;
                    }
                }
            }
            return numberofnumericals;
        }

        /// <summary>
        /// Returns true as soon as one result dataset has type "Particle", so it agrees with
        /// GetParticleResultsDatasetTags returning a non-empty array.
        /// </summary>
        public bool HasParticleResultsDataset()
        {
            String[] resultDatasetTags = Model.result().dataset().tags();
            string datasetTag = string.Empty;
            foreach (String tag in resultDatasetTags)
            {
                var type = Model.result().dataset(tag).getType();
                if (type == "Particle")
                {
                    datasetTag = tag;
                    break;
                }
            }
            return !string.IsNullOrEmpty(datasetTag);
        }

        /// <summary>
        /// Returns every "Particle" result dataset tag, in the model's dataset order.
        /// </summary>
        public string[] GetParticleResultsDatasetTags()
        {
            String[] resultDatasetTags = Model.result().dataset().tags();
            List<String> particletagslist = new List<string>();
            foreach (String tag in resultDatasetTags)
            {
                var type = Model.result().dataset(tag).getType();
                if (type == "Particle")
                {
                    particletagslist.Add(tag);
                }
            }
            return particletagslist.ToArray();
        }

        /// <summary>
        /// Counts particles as the number of degrees of freedom that carry the dataset's first
        /// position dof name. Any failure, including an empty posdof array, gives 0.
        /// </summary>
        public int GetNumberofParticlesInDataset(string datasettag)
        {
            int particlecount = 0;
            try
            {
                var posdoffeatures = Model.result().dataset(datasettag).getStringArray("posdof");
                var posdoffeature = posdoffeatures[0];

                var solutiontag = Model.result().dataset(datasettag).getString("solution");
                var solution = Model.sol(solutiontag);
                var xmesh = solution.xmeshInfo();
                var xmesh_names = xmesh.dofs().dofNames();
                // Finds the position of the posdof name in the dof name list. For example, with
                // names { "u", "pos" } and posdof "pos", nameind is 1, so nameInds { 0, 1, 1, 0, 1
                // } counts 3 particles. An unknown name gives -1, which nameInds entries are
                // compared against.
                var nameind = xmesh_names.ToList().FindIndex(s => s == posdoffeature);
                var nameinds = xmesh.dofs().nameInds();

                particlecount = nameinds.ToList().Sum(s => s == nameind ? 1 : 0);
            }
            catch (CsServerException cex)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("GetNumberofParticlesInDataset threw a CsServerException: {0} : {1}", cex.MessageResource,
                    cex.Message));
                particlecount = 0;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                particlecount = 0;
            }


            return particlecount;
        }


        /// <summary>
        /// Returns the output times of a particle dataset as strings, taken from the tlist of the
        /// first active "Time" feature of its solution. Non-time solutions, solutions without such
        /// a feature, and any exception all give an empty array.
        /// </summary>
        public string[] GetParticleResultTimes(string datasettag)
        {
            try
            {
                var solutiontag = Model.result().dataset(datasettag).getString("solution");
                var solution = Model.sol(solutiontag);
                var solution_type = solution.getType();
                if (solution_type != "Time")
                    return new string[0];

                var solution_features = solution.feature();


                // Inactive features are skipped, so only a time step the solver actually runs
                // supplies tlist.
                foreach (VelteLix.PropFeature _feature in solution_features)
                {
                    if (_feature.isActive())
                    {
                        var _type = _feature.getType();
                        if (_type == "Time")
                        {
                            if (_feature.hasProperty("tlist"))
                            {
                                return _feature.getStringArray("tlist");
                            }
                        }
                    }
                }
            }
            catch (CsServerException cex)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("GetParticleResultTimes threw a CsServerException: {0} : {1}", cex.MessageResource,
                    cex.Message));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            return new string[0];
        }

        /// <summary>
        /// Reports whether the first particle dataset's position dofs can be resolved in its
        /// solution. It is false when there are no particle datasets, and false when any lookup
        /// throws, including an empty posdof array.
        /// </summary>
        public bool HasSolvedParticleResults()
        {
            string[] particletags = GetParticleResultsDatasetTags();
            bool returnvalue = false;
            try
            {
                foreach (string particletag in particletags)
                {
                    var posdoffeatures = Model.result().dataset(particletag).getStringArray("posdof");
                    var posdoffeature = posdoffeatures[0];

                    var solutiontag = Model.result().dataset(particletag).getString("solution");
                    var solution = Model.sol(solutiontag);
                    var xmesh = solution.xmeshInfo();
                    var xmesh_names = xmesh.dofs().dofNames();
                    var nameind = xmesh_names.ToList().FindIndex(s => s == posdoffeature);
                    var nameinds = xmesh.dofs().nameInds();

                    var particlecount = nameinds.ToList().Sum(s => s == nameind ? 1 : 0);
                    returnvalue = true;
                    // The loop stops after the first particle dataset, so later particle datasets
                    // are never examined.
                    break;
                }
            }
            catch (CsServerException cex)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("HasSolvedParticleResults threw a CsServerException: {0} : {1}", cex.MessageResource,
                    cex.Message));
                returnvalue = false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                returnvalue = false;
            }
            return returnvalue;
        }

        /// <summary>
        /// Reports whether the model defines any groups, taking any tag as a sign that load cases
        /// exist. Exceptions give false.
        /// </summary>
        public bool HasLoadCases()
        {
            // function check up if there are load cases available for a model
            try
            {
                var gr = Model.group();

                var Tags = gr.tags();
                // A null tag array is treated the same as an empty one.
                if (Tags != null && Tags.Length > 0)
                {
                    return true;
                }
                return false;
            }
            catch (CsServerException cex)
            {
                Debug.WriteLine(String.Format("HasLoadCases threw a CsServerException: {0} : {1}", cex.MessageResource,
                    cex.Message));
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns true as soon as any solution's solution info reports split level names, and
        /// false when none does or a model call throws.
        /// </summary>
        public bool HasSweep()
        {
            try
            {
                var gr = Model.sol();

                var Tags = gr.tags();
                foreach (string tag in Tags)
                {
                    var sweepnames = Model.sol(tag).getSolutioninfo().getSplitLevelNames();
                    if (sweepnames.Length > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (CsServerException cex)
            {
                Debug.WriteLine(String.Format("HasSweep threw a CsServerException: {0} : {1}", cex.MessageResource,
                    cex.Message));
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }
    }
}
