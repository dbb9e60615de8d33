/*
 * Opens a bidirectional named-pipe service for this bridge version once MEF has built the part,
 * then subscribes to the program-close and property-change events handled in BridgeOperations.
 */
using Rennetor.LiveLink.AutoCAD.Bridge;
using Rennetor.LiveLink.AutoCAD.Interfaces;

namespace Rennetor.LiveLink.AutoCAD.Bridge
{
    [System.ComponentModel.Composition.PartMetadata("RennetorVersion", "5.2a")]
    [System.ComponentModel.Composition.PartMetadata("Bridge", "5.2")]
    public class Bridge52 : BridgeOperations
    {
        private readonly bool ExposeMetaData;
        private readonly string EndPoint = "llacad";
        private readonly string BaseAddress = "net.pipe://pipe/com.rennetor.bidirectional.llacad.52";

        [System.ComponentModel.Composition.ImportingConstructor]
        public Bridge52(ITransactionManager transactionManager,
                        IStateManager    stateManager)
            : base(transactionManager, stateManager)
        {
            StartBridge();
        }

        public override void StartBridge()
        {
            // Stops the service from starting twice and the events from being subscribed twice.
            // The close handler resets the flag, so the bridge can be reopened later.
            if (this.IsRennetorBridgeOpen)
            {
                return;
            }

            base.StartBidirectionalService(BaseAddress, EndPoint, ExposeMetaData, "");

            // The flag is set only after the service call returns. If that call throws, the bridge
            // stays closed and no events are registered.
            this.IsRennetorBridgeOpen = true;
            base.RegisterEvents();
        }
    }
}
