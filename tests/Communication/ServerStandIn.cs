using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.NData;

namespace Tests.Communication
{
    /// <summary>
    /// Runs the simulation server stand-in (stubs/Server, built with the solution) on a free
    /// localhost port with two users, "alice" with password "secret" and "bob" with "pw", until
    /// disposed. It answers with the types that the model API (VelteLix.dll beside the tests)
    /// declares.
    /// </summary>
    sealed class ServerStandIn : IDisposable
    {
        private readonly Process process;
        private readonly string settingsFile = Path.GetTempFileName();

        public int Port { get; private set; }

        public string SettingsFile
        {
            get { return settingsFile; }
        }

        /// <summary>
        /// The stand-in's program: tests/bin/&lt;configuration&gt;/net48/ ->
        /// stubs/Server/bin/&lt;configuration&gt;/net10.0/Server.dll.
        /// </summary>
        internal static string Program
        {
            get
            {
                DirectoryInfo output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
                return Path.Combine(output.Parent.Parent.Parent.Parent.FullName, "stubs", "Server", "bin", output.Parent.Name, "net10.0", "Server.dll");
            }
        }

        public ServerStandIn()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            File.WriteAllText(settingsFile, "{\"users\": {\"alice\": \"secret\", \"bob\": \"pw\"}, \"preferences\": {}}");
            process = Process.Start(new ProcessStartInfo("dotnet", "\"" + Program + "\" " + Port + " \"" + settingsFile + "\" \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VelteLix.dll") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true
            });
            // The stand-in writes one line once it listens.
            process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
            File.Delete(settingsFile);
        }

        private System.Threading.Tasks.Task<string> pendingLine;

        /// <summary>
        /// Writes one line to the stand-in's input (a CAD operation to send to the CAD clients).
        /// </summary>
        public void WriteLine(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        /// <summary>
        /// The stand-in's next output line, or null when none comes within the time.
        /// </summary>
        public string ReadLine(int timeoutMilliseconds)
        {
            if (pendingLine == null)
                pendingLine = process.StandardOutput.ReadLineAsync();
            if (!pendingLine.Wait(timeoutMilliseconds))
                return null;
            string line = pendingLine.Result;
            pendingLine = null;
            return line;
        }
    }

    /// <summary>
    /// Records what the error handler hears, as a client that goes on after errors does.
    /// </summary>
    sealed class RecordingErrorHandler : ICommunicationErrorHandler
    {
        public readonly List<Exception> CommunicationErrors = new List<Exception>();
        public readonly List<Exception> Refusals = new List<Exception>();

        public void HandleLicenseExpired(string url) { }

        public void HandleCommunicationException(Exception ex)
        {
            lock (CommunicationErrors)
            {
                CommunicationErrors.Add(ex);
            }
        }

        public void HandleCommandAnswerException(BridgeCommand command, Exception ex)
        {
            Refusals.Add(ex);
        }
    }

    /// <summary>
    /// Clears the conflicts the server pushes, as the model API's handler does, and records the
    /// models to refresh and who holds a locked server.
    /// </summary>
    sealed class RecordingAnswerHandler : ICommandAnswerHandler
    {
        public IBridgeCommandManager Manager;
        public string[] RefreshDueToConflicts;
        public NServerLockedInfo LockedBy;
        public readonly System.Threading.ManualResetEventSlim Refreshed = new System.Threading.ManualResetEventSlim();

        public RecordingAnswerHandler(IBridgeCommandManager manager)
        {
            Manager = manager;
        }

        public void HandleConflict(List<NConflict> conflicts)
        {
            Manager.RunAndWait(new ClearConflictsCommand(conflicts[0].ModelID));
        }

        public void HandleServerCommand(CommandAnswer data)
        {
            RefreshDueToConflicts = data.RefreshDueToConflicts;
            Refreshed.Set();
        }

        public void HandleServerLocked(ICommunicationErrorHandler communicationErrorHandler, BridgeCommand command, NServerLockedInfo lockedInfo, bool runAndWait)
        {
            LockedBy = lockedInfo;
        }

        public void QueueAnswer(CommandAnswer data) { }
        public void HandleConnection(CommandAnswer answer) { }
        public void HandleEventData(BridgeCommand command, CommandAnswer data, bool runAndWait) { }
        public void HandleRendererEventType(int eventType, byte[] bytes) { }
        public void HandleRendererDataBlock(byte[] bytes) { }
        public void HandleLowPriorityError(BridgeCommand command, Exception exception) { }
    }

    /// <summary>
    /// An API call as the model API sends it: its arguments as (type code, value) pairs in one
    /// attachment.
    /// </summary>
    sealed class ApiCall : BridgeCommand
    {
        private readonly byte[] arguments;
        private bool sent;

        public ApiCall(CommandType type, string method, params object[] codesAndValues)
            : base(type)
        {
            AddParameter("Method", method);
            MemoryStream stream = new MemoryStream();
            stream.WriteByte(1);
            Rennetor.CommunicationUtil.DataTypeSerializer.writeInt(stream, codesAndValues.Length / 2);
            for (int i = 0; i < codesAndValues.Length; i += 2)
            {
                stream.WriteByte(1);
                Rennetor.CommunicationUtil.DataTypeSerializer.writeInt(stream, (int)codesAndValues[i]);
                stream.WriteByte(Rennetor.CommunicationUtil.DataTypeSerializer.DATA_SET);
                Rennetor.CommunicationUtil.DataTypeSerializer.writeString(stream, (string)codesAndValues[i + 1]);
            }
            arguments = stream.ToArray();
            AddAttachment("Arguments");
        }

        public ApiCall On(NAPIReturnValue entity)
        {
            AddParameter("ModelID", entity.ModelID);
            AddParameter("ObjectID", entity.ObjectID);
            return this;
        }

        public override byte[] GetAttachmentBlock(string tag, int blockSize)
        {
            byte[] block = sent ? new byte[0] : arguments;
            sent = true;
            return block;
        }
    }
}
