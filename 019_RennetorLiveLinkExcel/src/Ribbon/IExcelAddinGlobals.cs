/*
 * Gives access to add-in-wide state: the model collection, a Process, the add-in object, the
 * ribbon, connection status, and Excel's event and screen-updating switches. SyncContext and
 * CallContext let work be dispatched through a SynchronizationContext with a SendOrPostCallback.
 */
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using System.Threading;

namespace Rennetor.LiveLink.Excel.Ribbon {
    /// <summary>
    /// Provides access to global objects in the Excel plugin
    /// </summary>
    public interface IExcelAddinGlobals {
        IRennetorModels RennetorModels { get; set; }
        Process RennetorProcess { get; set; }
        ThisAddIn ThisAddIn { get; }
        SynchronizationContext SyncContext { get; }
        void CallContext(SendOrPostCallback callback);
        ILiveLinkRibbon LiveLinkRibbon { get; }
        bool IsConnected { get; set; }
        bool EnableEvents { get; set; }
        bool ScreenUpdating { get; set; }
    }
}
