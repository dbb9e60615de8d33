/*
 * Hosts an embedded server browser in a Revit dockable pane identified by a fixed GUID.
 * RegisterRennetorServerView registers this object as the pane's provider and hooks ViewActivated.
 * Revit then calls SetupDockablePane, which creates the empty Page the pane shows. The first
 * activated view hides the pane if it is shown, and ShowRennetorServerView later shows the pane
 * and puts the browser control into that Page.
 */
using Rennetor.LiveLink.ApplicationsLaunching;

using System;
using System.Windows.Controls;
using LiveLinkForRevitUtils;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using RENNETOR.LiveLink.Revit.UI;

namespace RENNETOR.LiveLink.Revit.UI
{
    public class ApplicationsHandling : IDockablePaneProvider
    {
        private UIControlledApplication _CachedUIApplication;

        private Rennetor.LiveLink.ApplicationsLaunching.ApplicationsUtil _applicationsUtil = 
            new Rennetor.LiveLink.ApplicationsLaunching.ApplicationsUtil(null);

        private System.Windows.Controls.Page _page = null;

        /// <summary>
        /// One-shot flag, cleared the first time ViewActivated finds the pane registered and
        /// existing, so later view switches never hide the pane.
        /// </summary>
        private bool _FirstTimeViewIsActivated = true;

        /// <summary>
        /// Every pane lookup, registration and existence check in this class keys on this id.
        /// </summary>
        System.Guid guid = new System.Guid("061CA875-C8A7-4E67-88D0-7BCA7B077215");

        private Logger Logger;

        public ApplicationsHandling(Logger Logger)
        {
            this.Logger = Logger;
        }

        #region Methods

        internal void ShowRennetorServerView(Autodesk.Revit.UI.UIApplication uiApplication)
        {
            System.Windows.Controls.UserControl controlPane = 
                _applicationsUtil.ConnectToServerBrowserEmbedded(false);

            // With no control to embed, the pane is neither shown nor changed.
            if (controlPane == null)
            {
                return;
            }

            Autodesk.Revit.UI.DockablePaneId paneId = new Autodesk.Revit.UI.DockablePaneId(guid);

            if (Autodesk.Revit.UI.DockablePane.PaneIsRegistered(paneId)
                && Autodesk.Revit.UI.DockablePane.PaneExists(paneId))
            {
                try
                {
                    Autodesk.Revit.UI.DockablePane pane = uiApplication.GetDockablePane(paneId);
                    pane.Show();
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                }
            }

            // Relies on SetupDockablePane having created _page. The content is replaced even when
            // the pane was not shown.
            _page.Content = controlPane;
        }

        internal void RegisterRennetorServerView(Autodesk.Revit.UI.UIControlledApplication application)
        {
            Autodesk.Revit.UI.DockablePaneId paneId = new Autodesk.Revit.UI.DockablePaneId(guid);

            // Returning early here keeps the ViewActivated handler from being attached a second
            // time.
            if (Autodesk.Revit.UI.DockablePane.PaneIsRegistered(paneId))
            {
                return;
            }

            application.RegisterDockablePane(paneId, _applicationsUtil.GetApplicationsLibraryTitle(), this);

            application.ViewActivated += application_ViewActivated;

            // Cached because the ViewActivated handler needs this application to look up the pane.
            _CachedUIApplication = application;
        }

        void application_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            try
            {
                Autodesk.Revit.UI.DockablePaneId paneId = new Autodesk.Revit.UI.DockablePaneId(guid);

                if (_FirstTimeViewIsActivated == true
                    && Autodesk.Revit.UI.DockablePane.PaneIsRegistered(paneId)
                    && Autodesk.Revit.UI.DockablePane.PaneExists(paneId))
                {
                    _FirstTimeViewIsActivated = false;

                    Autodesk.Revit.UI.DockablePane pane = _CachedUIApplication.GetDockablePane(paneId);

                    if (pane.IsShown())
                    {
                        pane.Hide();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged rather than rethrown, so they do not propagate out of the
                // event handler.
                Logger.LogException(ex);
            }
        }

        #endregion

        #region IDockablePaneProvider Members

        public void SetupDockablePane(Autodesk.Revit.UI.DockablePaneProviderData data)
        {
            _page = new System.Windows.Controls.Page();
            data.FrameworkElement = _page;
            // The pane starts hidden, and ShowRennetorServerView is what makes it visible.
            data.VisibleByDefault = false;
        }
        #endregion
    }
}
