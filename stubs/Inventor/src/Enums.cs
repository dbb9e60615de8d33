// Stand-in for the Inventor API: the enumerations the add-ins read.
namespace Inventor
{
    /// <summary>
    /// Members here number 0, 1, 2 in order, unlike Inventor's, which carry fixed values of their
    /// own, so cast integers don't match the host; only the names do.
    /// </summary>
    public enum ObjectTypeEnum
    {
        kUnknownObject, kFaceObject, kFaceProxyObject, kEdgeObject, kEdgeProxyObject, kVertexObject, kVertexProxyObject,
        kSurfaceBodyObject, kSurfaceBodyProxyObject, kComponentOccurrenceObject, kComponentOccurrenceProxyObject,
        kPartComponentDefinitionObject, kAssemblyComponentDefinitionObject, kPartFeatureObject,
        kRectangularOccurrencePatternObject, kRectangularOccurrencePatternProxyObject,
        kOccurrencePatternElementObject, kOccurrencePatternElementProxyObject,
        kWeldsObject, kWeldsProxyObject, kExplodedCompObject, kExplodedCompProxyObject
    }

    public enum DocumentTypeEnum { kUnknownDocumentObject, kPartDocumentObject, kAssemblyDocumentObject }

    public enum EventTimingEnum { kBefore, kAfter, kAbort }

    public enum HandlingCodeEnum { kEventNotHandled, kEventHandled, kEventCanceled }

    public enum InterfaceStyleEnum { kClassicInterface, kRibbonInterface }

    public enum CommandTypesEnum { kNonShapeEditCmdType, kShapeEditCmdType, kQueryOnlyCmdType }

    public enum ButtonDisplayEnum { kDisplayTextInLearningMode, kAlwaysDisplayText, kNoTextWithIcon }

    public enum ValueTypeEnum { kStringType, kIntegerType, kDoubleType }

    public enum UnitsTypeEnum { kMillimeterLengthUnits, kCentimeterLengthUnits, kMeterLengthUnits, kInchLengthUnits, kDegreeAngleUnits, kRadianAngleUnits }
}
