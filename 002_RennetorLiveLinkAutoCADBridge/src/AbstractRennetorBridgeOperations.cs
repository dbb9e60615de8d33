using System;
using Rennetor.Bidirectional.Base;

namespace Rennetor.LiveLink.AutoCAD.Bridge
{
    /// <summary>
    /// The AutoCAD bridge's name of the request-service base; a bridge also closes its service
    /// when AutoCAD closes.
    /// </summary>
    public abstract class AbstractRennetorBridgeOperations : BidirectionalBase
    {
        public abstract void OnExternalCadProgramClose(object sender, EventArgs e);
    }
}
