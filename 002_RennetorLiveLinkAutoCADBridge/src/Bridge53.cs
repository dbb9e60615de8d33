/*
 * Starts a bidirectional named-pipe service for this bridge version when MEF constructs the part,
 * then subscribes to the program-close and property-change events handled in BridgeOperations.
 */
using Rennetor.LiveLink.AutoCAD.Bridge;
using Rennetor.LiveLink.AutoCAD.Interfaces;

namespace Rennetor.LiveLink.AutoCAD.Bridge
{
    [System.ComponentModel.Composition.PartMetadata("RennetorVersion", "5.3")]
    [System.ComponentModel.Composition.PartMetadata("Bridge", "5.3")]
    public class Bridge53 : BridgeOperations
    {
        private readonly bool ExposeMetaData;
        private readonly string EndPoint = "llacad";
        private readonly string BaseAddress = "net.pipe://pipe/com.rennetor.bidirectional.llacad.53";

        [System.ComponentModel.Composition.ImportingConstructor]
        public Bridge53(ITransactionManager transactionManager,
                        IStateManager    stateManager)
            : base(transactionManager, stateManager)
        {
            StartBridge();
        }

        public override void StartBridge()
        {
            // Keeps the service from starting twice and avoids double event subscription.
            // OnExternalCadProgramClose clears the flag so the bridge can reopen.
            if (this.IsRennetorBridgeOpen)
            {
                return;
            }

            base.StartBidirectionalService(BaseAddress, EndPoint, ExposeMetaData, "");

            this.IsRennetorBridgeOpen = true;
            // The events are registered last, so the close handler only ever runs after the
            // service host has been started.
            base.RegisterEvents();
        }
    }
}
