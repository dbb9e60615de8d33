/*
 * Extracts a message string and a sequence of error expression strings from a CsServerException.
 */
using System.Collections.Generic;
using RallaVik;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IExceptionInfoResolver {
        string GetCsServerExceptionMessage(CsServerException ex);
        IEnumerable<string> GetErrorExpressions(CsServerException ex);
    }
}
