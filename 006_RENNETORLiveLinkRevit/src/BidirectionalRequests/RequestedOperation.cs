/*
 * Names the three operations a bidirectional request can carry.
 */
namespace RENNETOR.LiveLink.Revit.BidirectionalRequests
{
    public enum RequestedOperation
    {
        ExportModel,
        GetParameterInformation,
        SetEquations,
    }
}
