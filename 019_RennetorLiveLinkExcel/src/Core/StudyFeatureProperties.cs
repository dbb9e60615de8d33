using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// The settings of one study feature that describe its sweep.
    /// </summary>
    public class StudyFeatureProperties : IStudyFeatureProperties
    {
        public string EigUnit { get; set; }

        public Tuple<string, string>[] LoadCases { get; set; }

        public string Pcontinuation { get; set; }

        public string PcontinuationMode { get; set; }

        public double[] Plist { get; set; }

        public double[][] PlistArr { get; set; }

        public string[] Pname { get; set; }

        public string[] PUnit { get; set; }

        public string SweepType { get; set; }

        public string ShowTList { get; set; }

        public string ShowUseParam { get; set; }

        public string StudyType { get; set; }

        public string UseLoadCase { get; set; }

        public string UseParam { get; set; }

        public string Usestoresel { get; set; }
    }
}
