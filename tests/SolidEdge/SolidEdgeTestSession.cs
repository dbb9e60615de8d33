using System;
using System.IO;
using Rennetor.Bidirectional.Base;
using SolidEdgeFramework;
using SolidEdgeHost;
using Tests.RallaVik;
using Xunit;

namespace Tests.SolidEdge
{
    /// <summary>
    /// Each test starts as the example host does: the Solid Edge stand-in with the sample part
    /// open and the add-in connected; the disconnection at the end frees the service address.
    /// </summary>
    public abstract class SolidEdgeTestSession : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "se-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly SolidEdgeSession Session;
        protected readonly BidirectionalBase Service;

        protected SolidEdgeTestSession()
        {
            Directory.CreateDirectory(Folder);
            // The add-in localizes on connecting: the installation's locale bundles come first.
            Assert.NotNull(TestInstall.Root);
            Session = new SolidEdgeSession(Folder);
            Service = Session.Service;
        }

        protected SolidEdgeDocument ActiveDocument
        {
            get { return (SolidEdgeDocument)Session.Application.ActiveDocument; }
        }

        public virtual void Dispose()
        {
            Session.Disconnect();
            Directory.Delete(Folder, true);
        }
    }
}
