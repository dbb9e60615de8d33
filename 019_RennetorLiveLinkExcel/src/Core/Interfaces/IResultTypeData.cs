/*
 * Gathers what is known about a solution's result type: whether it is structured, the allowed
 * values for solution number, inner, outer and loop-level inputs, study features, sweep parameter
 * names, units and real or imaginary values, load cases, loop levels with interpolation choices,
 * and the current selection indices. ContructParameterValues builds strings from parameter names
 * and per-parameter value lists, with allCombinations choosing the mode. The nested
 * JobSequenceParametricSweep and ParametricSweep objects declare members with the same names as
 * PNamesOuter, PUnitsOuter, ParamVals and ParamNames here.
 */
using System;
using System.Collections.Generic;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IResultTypeData {
        bool IsStructured { get; set; }
        string[] SolNumAllowedValues { get; set; }
        string[] InnerInputAllowedValues { get; set; }
        string[] OuterInputAllowedValues { get; set; }
        string[] LoopLevelInputAllowedValues { get; set; }

        string[] ContructParameterValues(string[] parameterNames, double[][] plistArr,
            bool allCombinations);

        IList<IStudyFeatureProperties> StudyFeatures { get; }
        string[] PUnitsOuter { get; set; }
        int Levels { get; set; }
        string[] PNamesOuter { get; set; }
        string[] LevelNames { get; set; }
        string SolRepresentation { get; set; }
        double[] ParamVals { get; set; }
        string[] ParamNames { get; set; }
        /// <summary>
        /// IsRealPVals sits beside PVals and a separate PValsImag array for imaginary parts.
        /// </summary>
        bool IsRealPVals { get; set; }
        double[] PValsImag { get; set; }
        double[] PVals { get; set; }
        string UseLoadCase { get; set; }
        int[] OuterSolNum { get; set; }
        string SolverType { get; set; }
        Tuple<string, string>[] LoadCases { get; set; }
        string[] ParameterValues { get; set; }
        string Type { get; set; }
        int[] SolNum { get; set; }
        double[][] LoopLevel { get; set; }
        string[] ShowLoopLevel { get; set; }
        string[] Interp { get; set; }
        string[] ShowInterp { get; set; }
        string T { get; set; }
        string TimeInterp { get; set; }
        int[] SolnumIndices { get; set; }
        string OuterInput { get; set; }
        int[] OuterSolNumIndicies { get; set; }
        string InnerInput { get; set; }
        string LoopLevelInput { get; set; }
        double[][] LooplevelIndices { get; set; }
        /// <summary>
        /// Each list entry is a whole jagged array, one per level.
        /// </summary>
        List<double[][]> LevelVals { get; set; }
        List<string[]> SolutionDescriptions { get; set; }
        IJobSequenceParametricSweep JobSequenceParametricSweep { get; set; }
        IParametricSweep ParametricSweep { get; set; }
    }
}
