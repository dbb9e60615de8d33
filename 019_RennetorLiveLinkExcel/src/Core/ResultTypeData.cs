using System;
using System.Collections.Generic;
using System.Linq;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// What the server tells of a result's solution: its study features, parameter values and
    /// levels, read by RennetorModelService for the selection dialogs.
    /// </summary>
    public class ResultTypeData : IResultTypeData
    {
        public bool IsStructured { get; set; }

        public string[] SolNumAllowedValues { get; set; }

        public string[] InnerInputAllowedValues { get; set; }

        public string[] OuterInputAllowedValues { get; set; }

        public string[] LoopLevelInputAllowedValues { get; set; }

        public string[] PUnitsOuter { get; set; }

        public int Levels { get; set; }

        public string[] PNamesOuter { get; set; }

        public string[] LevelNames { get; set; }

        public string SolRepresentation { get; set; }

        public double[] ParamVals { get; set; }

        public string[] ParamNames { get; set; }

        public bool IsRealPVals { get; set; }

        public double[] PValsImag { get; set; }

        public double[] PVals { get; set; }

        public string UseLoadCase { get; set; }

        public int[] OuterSolNum { get; set; }

        public string SolverType { get; set; }

        public Tuple<string, string>[] LoadCases { get; set; }

        public string[] ParameterValues { get; set; }

        public string Type { get; set; }

        public int[] SolNum { get; set; }

        public double[][] LoopLevel { get; set; }

        public string[] ShowLoopLevel { get; set; }

        public string[] Interp { get; set; }

        public string[] ShowInterp { get; set; }

        public string T { get; set; }

        public string TimeInterp { get; set; }

        public int[] SolnumIndices { get; set; }

        public string OuterInput { get; set; }

        public int[] OuterSolNumIndicies { get; set; }

        public string InnerInput { get; set; }

        public string LoopLevelInput { get; set; }

        public double[][] LooplevelIndices { get; set; }

        public List<double[][]> LevelVals { get; set; }

        public List<string[]> SolutionDescriptions { get; set; }

        public IJobSequenceParametricSweep JobSequenceParametricSweep { get; set; }

        public IParametricSweep ParametricSweep { get; set; }

        public IList<IStudyFeatureProperties> StudyFeatures { get; } = new List<IStudyFeatureProperties>();

        public string[] SplitLevelNames { get; set; }

        public string[] SplitLevelUnits { get; set; }

        /// <summary>
        /// The outer solutions' numbers, and each one's own data in the same order.
        /// </summary>
        public int[] OuterSolnum { get; set; }

        public List<ResultTypeData> OuterSolutions { get; } = new List<ResultTypeData>();

        /// <summary>
        /// One entry a level, as LevelVals and SolutionDescriptions.
        /// </summary>
        public List<string> LevelDescription { get; } = new List<string>();

        public List<string[]> SplitName { get; } = new List<string[]>();

        /// <summary>
        /// Each value of a sweep as "name1=v1, name2=v2". With allCombinations every combination
        /// of the lists, the first name varying slowest; else the lists paired by position.
        /// </summary>
        public string[] ContructParameterValues(string[] parameterNames, double[][] plistArr, bool allCombinations)
        {
            var count = Math.Min(parameterNames.Length, plistArr.Length);
            if (count == 0)
            {
                return new string[0];
            }
            IEnumerable<string[]> rows;
            if (allCombinations)
            {
                rows = new[] { new string[0] };
                for (var k = 0; k < count; k++)
                {
                    var index = k;
                    rows = rows.SelectMany(row => plistArr[index].Select(v => row.Concat(new[] { string.Format("{0}={1}", parameterNames[index], v) }).ToArray()));
                }
            }
            else
            {
                var length = plistArr.Take(count).Min(list => list.Length);
                rows = Enumerable.Range(0, length).Select(i => Enumerable.Range(0, count).Select(k => string.Format("{0}={1}", parameterNames[k], plistArr[k][i])).ToArray());
            }
            return rows.Select(row => string.Join(", ", row)).ToArray();
        }
    }
}
