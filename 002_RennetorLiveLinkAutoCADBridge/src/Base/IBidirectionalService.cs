using System.Collections.Generic;
using System.ServiceModel;

namespace Rennetor.Bidirectional.Base
{
    /// <summary>
    /// The requests the simulation side sends to a CAD link over its named pipe, and the last
    /// error, details and warnings it reads after a request.
    /// </summary>
    [ServiceContract]
    public interface IBidirectionalService
    {
        [OperationContract] List<string> exportModel2(string assocFileName);
        [OperationContract] List<string> exportModel3(string cadIdsFile, int needAllBodies);
        [OperationContract] List<string> getParameterInfo(string[] inNames, ref string warning);
        [OperationContract] int setEquations(int nEquations, string[] names, string[] values);
        [OperationContract] string queryFeatureType(string featStr);
        [OperationContract] string getActiveDocument(int oneWindow);
        [OperationContract] int selectDocument(int arrayLength, string[] document);
        [OperationContract] int openModel(string model);
        [OperationContract] int saveModel(string filename);
        [OperationContract] int close();
        [OperationContract] void quit();
        [OperationContract] void setObjectTypeFilter(int objectTypeFilterFlag);
        [OperationContract] void setAssocFlags(int assocFlags);
        [OperationContract] string getGeomUnit(int type);
        [OperationContract] string getLastError();
        [OperationContract] string getLastErrorDetails();
        [OperationContract] string getLastWarnings();
    }
}
