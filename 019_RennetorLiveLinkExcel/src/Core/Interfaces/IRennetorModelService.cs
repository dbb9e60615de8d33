/*
 * Declares queries on a model service: result datasets and their geometry, points and evaluation
 * data, and supported tags and features. It also covers particle results, load cases, sweeps, a
 * thumbnail and the underlying Model.
 */
using System.Collections.Generic;
using VelteLix;

using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IRennetorModelService {
        string GetModelThumbnail();
        Interfaces.IResultTypeData GetEvaluationTypeData(string dataset);
        IEnumerable<string> GetPointEvaluations(string dataset);
        Model Model { get; }

        string[] GetTags(string datasettype);

        string[] GetResultDatasetNames(string datasettype);

        string GetResultDatasetGeom(string dataset);

        string[] GetPoints(string dataset);
        bool AnySolutionData(bool checkforgeom);
        Interfaces.IResultTypeData GetPlotTypeData(int index,string[] sol, string plotGroupTag);
        List<string> GetSupportedTags();
        /// <summary>
        /// GetSupportedFeatures takes a List&lt;string&gt;, the type that GetSupportedTags returns,
        /// so the two calls can be chained.
        /// </summary>
        string[] GetSupportedFeatures(List<string> supportedtags);
        string[] GetNames();
        int NumericalTagsCount();
        bool HasParticleResultsDataset();
        bool HasLoadCases();
        string[] GetParticleResultsDatasetTags();
        int GetNumberofParticlesInDataset(string datasettag);
        bool HasSolvedParticleResults();
        string[] GetParticleResultTimes(string datasettag);
        bool HasSweep();
    }
}
