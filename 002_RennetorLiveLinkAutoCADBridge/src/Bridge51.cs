/*
 * Opens a bidirectional named-pipe service for this bridge version as soon as MEF builds the part,
 * then subscribes to the close and property-change events handled in BridgeOperations.
 */
using Rennetor.LiveLink.AutoCAD.Bridge;
using Rennetor.LiveLink.AutoCAD.Interfaces;

namespace Rennetor.LiveLink.AutoCAD.Bridge
{
    [System.ComponentModel.Composition.PartMetadata("RennetorVersion", "5.2a")]
    [System.ComponentModel.Composition.PartMetadata("Bridge", "5.1")]
    public class Bridge51 : BridgeOperations
    {
        /// <summary>
        /// This field is never assigned, so it stays false and the service starts without exposing
        /// metadata.
        /// </summary>
        private readonly bool ExposeMetaData;
        private readonly string EndPoint = "llacad";
        private readonly string BaseAddress = "net.pipe://pipe/com.rennetor.bidirectional.llacad.51";

        [System.ComponentModel.Composition.ImportingConstructor]
        public Bridge51(ITransactionManager transactionManager,
                        IStateManager    stateManager)
            : base(transactionManager, stateManager)
        {
            StartBridge();
        }

        public override void StartBridge()
        {
            // Stops a second service start and a second event subscription.
            // OnExternalCadProgramClose clears this flag, so a later call can reopen the bridge.
            if (this.IsRennetorBridgeOpen)
            {
                return;
            }

            base.StartBidirectionalService(BaseAddress, EndPoint, ExposeMetaData, "");

            this.IsRennetorBridgeOpen = true;
            base.RegisterEvents();
        }
    }
}
