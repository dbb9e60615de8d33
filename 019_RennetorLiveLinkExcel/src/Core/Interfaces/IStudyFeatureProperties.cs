/*
 * Holds one study feature's settings as strings and arrays: sweep type, parameter names, units and
 * values as a flat list and a jagged array, load cases as string pairs, continuation settings,
 * study type, and several show and use flags stored as strings.
 */
using System;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IStudyFeatureProperties {
        string EigUnit { get; set; }
        Tuple<string, string>[] LoadCases { get; set; }
        string Pcontinuation { get; set; }
        string PcontinuationMode { get; set; }
        double[] Plist { get; set; }
        double[][] PlistArr { get; set; }
        string[] Pname { get; set; }
        string[] PUnit { get; set; }
        string SweepType { get; set; }
        string ShowTList { get; set; }
        string ShowUseParam { get; set; }
        string StudyType { get; set; }
        string UseLoadCase { get; set; }
        string UseParam { get; set; }
        string Usestoresel { get; set; }
    }
}
