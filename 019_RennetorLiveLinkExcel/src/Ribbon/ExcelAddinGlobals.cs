/*
 * Exposes the add-in's shared objects behind IExcelAddinGlobals by forwarding each property except
 * IsConnected to the static Globals.ThisAddIn instance. Callers can reach the server process,
 * models, ribbon, synchronization context and Excel's event and screen-update switches without
 * touching the static directly. Writes go straight to that one shared add-in, so a value set
 * through any instance is seen by every reader of Globals.ThisAddIn.
 */
using System.Diagnostics;
using System.Threading;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Communication;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class ExcelAddinGlobals : IExcelAddinGlobals
    {
        public ThisAddIn ThisAddIn
        {
            get
            {
                return Globals.ThisAddIn;
            }
        }

        /// <summary>
        /// Gets or sets the Rennetor server process.
        /// </summary>
        /// <value>The Rennetor server process.</value>
        public Process RennetorProcess
        {
            get
            {
                return Globals.ThisAddIn.RennetorProcess;
            }
            set
            {
                Globals.ThisAddIn.RennetorProcess = value;
            }
        }

        /// <summary>
        /// Gets or sets the Rennetor models.
        /// </summary>
        /// <value>The Rennetor models.</value>
        public IRennetorModels RennetorModels
        {
            get
            {
                return Globals.ThisAddIn.RennetorModels;
            }
            set
            {
                // The "as" cast stores null when the value is an IRennetorModels that is not the
                // core RennetorModels type.
                Globals.ThisAddIn.RennetorModels = value as Rennetor.LiveLink.Excel.Core.RennetorModels;
            }
        }


        public SynchronizationContext SyncContext
        {
            get
            {
                return Globals.ThisAddIn.SyncContext;
            }
        }

        /// <summary>
        /// Send runs the callback on the add-in's synchronization context and waits for it to
        /// finish before returning. The callback always receives null as its state argument.
        /// </summary>
        public void CallContext(SendOrPostCallback callback)
        {
            SyncContext.Send(callback, null);
        }

        public ILiveLinkRibbon LiveLinkRibbon
        {
            get
            {
                return Globals.ThisAddIn.LiveLinkRibbon;
            }
        }

        /// <summary>
        /// Kept on this object alone rather than on the add-in. A separately created
        /// ExcelAddinGlobals therefore starts at false and does not share the flag.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Passes straight through to Excel's application-wide EnableEvents. Setting it to false
        /// stops event handlers from firing until some caller sets it back to true.
        /// </summary>
        public bool EnableEvents
        {
            get
            {
                return ThisAddIn.Application.EnableEvents;
            }
            set
            {
                ThisAddIn.Application.EnableEvents = value;
            }
        }

        public bool ScreenUpdating
        {
            get
            {
                return ThisAddIn.Application.ScreenUpdating;
            }
            set
            {
                ThisAddIn.Application.ScreenUpdating = value;
            }
        }

    }
}
