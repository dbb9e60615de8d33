using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;
using Rennetor.Logging;

namespace Rennetor.Bidirectional.Base
{
    /// <summary>
    /// Base of a CAD link's request service: a CAD link answers the requests, and this class
    /// hosts it as the named-pipe service the simulation side calls, keeping the last error,
    /// details and warnings of a request for the simulation side to read.
    /// </summary>
    public abstract class BidirectionalBase : IBidirectionalService
    {
        protected string _lastError = "";
        protected string _lastErrorDetails = "";
        protected string _lastWarnings = "";

        /// <summary>Number of the next temp file a link writes for an export.</summary>
        protected int _tempFileIndex;

        private ServiceHost _serviceHost;

        public abstract List<string> exportModel2(string assocFileName);
        public abstract List<string> exportModel3(string cadIdsFile, int needAllBodies);
        public abstract List<string> getParameterInfo(string[] inNames, ref string warning);
        public abstract int setEquations(int nEquations, string[] names, string[] values);
        public abstract string queryFeatureType(string featStr);
        public abstract string getActiveDocument(int oneWindow);
        public abstract int selectDocument(int arrayLength, string[] document);
        public abstract int openModel(string model);
        public abstract int saveModel(string filename);
        public abstract int close();
        public abstract void quit();
        public abstract void setObjectTypeFilter(int objectTypeFilterFlag);
        public abstract void setAssocFlags(int assocFlags);
        public abstract string getGeomUnit(int type);

        public string getLastError() { return _lastError; }
        public string getLastErrorDetails() { return _lastErrorDetails; }
        public string getLastWarnings() { return _lastWarnings; }

        /// <summary>
        /// Opens the named-pipe service at baseAddress/endPoint on this object. When another
        /// process (another instance of the CAD program) already serves the address, the service
        /// stays closed and duplicateInstanceMessage, if any, is shown.
        /// </summary>
        public void StartBidirectionalService(string baseAddress, string endPoint, bool exposeMetaData, string duplicateInstanceMessage)
        {
            // A named pipe is local: the host part of the address names no machine (Mono's binding
            // accepts only "localhost" there).
            Uri address = new UriBuilder(baseAddress) { Host = "localhost" }.Uri;
            ServiceHost host = new ServiceHost(this, address);
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            host.AddServiceEndpoint(typeof(IBidirectionalService), new NetNamedPipeBinding(), endPoint);
            if (exposeMetaData)
            {
                host.Description.Behaviors.Add(new ServiceMetadataBehavior());
                host.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexNamedPipeBinding(), "mex");
            }
            try
            {
                host.Open();
                _serviceHost = host;
            }
            catch (AddressAlreadyInUseException)
            {
                host.Abort();
                Logger.Log("The service address " + baseAddress + " is already in use");
                if (!string.IsNullOrEmpty(duplicateInstanceMessage))
                {
                    MessageBox.Show(duplicateInstanceMessage);
                }
            }
        }

        public void CloseServiceHost()
        {
            if (_serviceHost == null)
            {
                return;
            }
            try
            {
                _serviceHost.Close();
            }
            catch (CommunicationException)
            {
                _serviceHost.Abort();
            }
            _serviceHost = null;
        }

        /// <summary>An export numbers its temp files from 0 again.</summary>
        protected void ResetTempFileGeneration()
        {
            _tempFileIndex = 0;
        }
    }
}
