/*
 * Wraps one native CAD interface library, loaded through ManagedCadConnection, and forwards each
 * query or command to it. Failures come back from the library as a false result, an empty array or
 * an empty string. These are turned into a CsException built from the library's last error and its
 * detail lines. The interface name is read once, at construction.
 */
using System;

using RallaVik;

namespace Rennetor.NativeCommunication
{
    class CadConnection
    {
        /// <summary>
        /// Native handle for the loaded interface library; every method in this class goes through
        /// it.
        /// </summary>
        private ManagedCadConnection Connection;
        private String Name;

        public CadConnection(
            String interfaceLibrary)
        {
            Connection = new ManagedCadConnection(
                interfaceLibrary);

            Name = Connection.getInterfaceName();
            // An empty name is stored as null, so GetName callers see no name in both cases.
            if (Name != null && Name.Length == 0)
                Name = null;
        }

        public String GetName()
        {
            return Name;
        }

        public int QueryFeatureVersion(
            String featureName)
        {
            return Connection.queryFeatureVersion(
                featureName);
        }

        public String QueryFeatureType(
            String featureName)
        {
            return Connection.queryFeatureType(
                featureName);
        }

        public String[] GetConfigurationProperties()
        {
            String[] configurations = null;

            Connection.getConfigurationProperties(
                ref configurations);

            return configurations;
        }

        public void SelectDocument(
            String[] doc)
        {
            if (!Connection.selectDocument(doc))
                ThrowError();
        }

        public String[] GetActiveDocument()
        {
            String[] doc = null;

            // SystemUtil.IsCadDesktop is passed through so the library knows the host context; an
            // empty document array counts as a failure.
            Connection.getActiveDocument(
                SystemUtil.IsCadDesktop,
                ref doc);

            if (doc.Length == 0)
                ThrowError();

            return doc;
        }

        public void SetEquations(
            String[] names,
            String[] values)
        {
            if (!Connection.setEquations(
                        names,
                        values))
                ThrowError();
        }

        public String GetGeomUnit(
            int type)
        {
            String unit = Connection.getGeomUnit(type);

            // An empty unit string is the library's failure signal.
            if (unit.Length == 0)
                ThrowError();

            return unit;
        }

        public void SetObjectTypeFilter(
            int objectTypeFilter)
        {
            Connection.setObjectTypeFilter(objectTypeFilter);
        }

        public void SetAssocFlags(
            int assocFlags)
        {
            Connection.setAssocFlags(assocFlags);
        }

        public bool UsesCadIdsFile()
        {
            return Connection.usesCadIdsFile();
        }

        public String[] ExportModel(
            String cadIdsFilePath,
            bool needAllBodies)
        {
            String[] exportedFiles = null;

            Connection.exportModel(
                ref exportedFiles,
                cadIdsFilePath,
                needAllBodies);

            // Zero exported files counts as a failed export.
            if (exportedFiles.Length == 0)
                ThrowError();

            return exportedFiles;
        }

        public String[][] GetParameterInfo(
            String[] inNames)
        {
            String[] descriptions = null, expressions = null, unitStrings = null;
            String error = null;

            bool ok = Connection.getParameterInfo(
                            inNames,
                            ref descriptions,
                            ref expressions,
                            ref unitStrings,
                            ref error);

            if (!ok)
                ThrowError();

            // The result always has four rows: descriptions, expressions and unit strings, then a
            // row holding the error text as one element, or an empty row when the text is empty.
            // For example, error "bad name" gives a fourth row of ["bad name"].
            return new String[][] { descriptions, expressions, unitStrings,
                (error.Length > 0) ? new String[] { error } : new String[0] };
        }

        public String GetLastError()
        {
            return Connection.getLastError();
        }

        public String[] GetLastWarnings()
        {
            String[] warnings = null;

            Connection.getLastWarnings(
                    ref warnings);

            return warnings;
        }

        /// <summary>
        /// Must run straight after the failing native call, because it reads the library's current
        /// last-error state. With no error text it throws a generic message key; otherwise each
        /// detail line is attached as a "Detail" parameter pair, in library order.
        /// </summary>
        private void ThrowError()
        {
            String err = Connection.getLastError();
            if (err == null || err.Length == 0)
                throw new CsException(
                    "An_unknown_error_occurred_in_the_CAD_interface_plug-in");

            CsException ex = new CsException(err);

            String[] details = null;
            Connection.getLastErrorDetails(
                ref details);

            for (int i = 0; i < details.Length; i++)
                ex.AddParameterPair("Detail",
                                    details[i]);

            throw ex;
        }

        public void Terminate()
        {
            Connection.terminate();
        }

        public void OpenModel(String path)
        {
            if (!Connection.openModel(path))
                ThrowError();
        }

        /// <summary>
        /// Unlike OpenModel, the save, close and quit calls report failure only through their bool
        /// result and never throw here.
        /// </summary>
        public bool SaveModel(String path)
        {
            return Connection.saveModel(path);
        }

        public bool Close()
        {
            return Connection.close();
        }

        public bool Quit()
        {
            return Connection.quit();
        }

        public void SetTempDir(String tempDir)
        {
            Connection.setTempDir(tempDir);
        }
    }

}
