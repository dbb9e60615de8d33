using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using ExcelAddIn1.CustomTaskPanes;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The add-in's start: Excel creates it, asks it for the ribbon, then calls Startup; Shutdown
    /// when Excel closes. It holds what the ribbon's commands share (Globals.ThisAddIn).
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ThisAddIn : IMessageFilter
    {
        private Ribbon _Ribbon;
        private AutomaticUpdateParameterListenerService _AutomaticUpdate;

        /// <summary>
        /// The message filter that was registered before the add-in's own.
        /// </summary>
        public IMessageFilter oldMessageFilter;

        public ThisAddIn(Microsoft.Office.Interop.Excel.Application application, CustomTaskPaneCollection customTaskPanes)
        {
            Application = application;
            CustomTaskPanes = customTaskPanes;
            Globals.ThisAddIn = this;
        }

        public Microsoft.Office.Interop.Excel.Application Application { get; private set; }

        public CustomTaskPaneCollection CustomTaskPanes { get; private set; }

        /// <summary>
        /// True when a program, not a user, started Excel: Excel then hands no control to the user.
        /// </summary>
        public bool IsStartedByAutomation { get; set; }

        public ILiveLinkRibbon LiveLinkRibbon => _Ribbon;

        public Process RennetorProcess { get; set; }

        public Rennetor.LiveLink.Excel.Core.RennetorModels RennetorModels { get; set; }

        public SynchronizationContext SyncContext { get; private set; }

        /// <summary>
        /// Called by Excel before Startup: the ribbon, initialised.
        /// </summary>
        public IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            _Ribbon = new Ribbon();
            _Ribbon.Init();
            return _Ribbon;
        }

        public void Startup()
        {
            if (SynchronizationContext.Current == null)
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            SyncContext = SynchronizationContext.Current;
            RennetorModels = new Rennetor.LiveLink.Excel.Core.RennetorModels();

            var builder = _Ribbon.Builder;
            _AutomaticUpdate = new AutomaticUpdateParameterListenerService(Application, builder, builder.Settings);

            if (builder.Settings.ShowStartUpWindow)
            {
                ShowStartUpWindow(builder);
            }
        }

        public void Shutdown()
        {
            _AutomaticUpdate.Dispose();
            if (RennetorProcess != null && !RennetorProcess.HasExited)
            {
                RennetorProcess.Kill();
            }
            RennetorProcess = null;
        }

        private void ShowStartUpWindow(IRibbonServiceBuilder builder)
        {
            var window = new StartUpWindow(builder.CreateLocalisationResolver(), builder.CreateConstants());
            var pane = CustomTaskPanes.Add(window, builder.CreateConstants().RibbonTabText);
            window.OnCloseButtonClick = () => pane.Visible = false;
            window.OnDontShowAgainCheckChanged = () =>
            {
                builder.Settings.ShowStartUpWindow = !window.DoNotShowAgain;
                Properties.Settings.Default.Save();
            };
            window.OnDocumentationLinkLabelClick = () => LiveLinkRibbon.ShowHelp("startup");
            pane.Visible = true;
        }

        #region IMessageFilter
        int IMessageFilter.HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, IntPtr lpInterfaceInfo)
        {
            // SERVERCALL_ISHANDLED
            return 0;
        }

        int IMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // SERVERCALL_RETRYLATER: retry at once; otherwise cancel the call.
            return dwRejectType == 2 ? 99 : -1;
        }

        int IMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
        {
            // PENDINGMSG_WAITDEFPROCESS
            return 2;
        }
        #endregion
    }

    /// <summary>
    /// The add-in's global objects.
    /// </summary>
    public static class Globals
    {
        public static ThisAddIn ThisAddIn { get; internal set; }
    }
}
