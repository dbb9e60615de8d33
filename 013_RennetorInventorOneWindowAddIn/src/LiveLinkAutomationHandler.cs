/*
 * Finds a companion Inventor add-in by a display name built from the version identifier, holds its
 * Automation object as a dynamic, and forwards calls to its Addin member through late binding. The
 * lookup happens once, in the constructor. If the add-in is missing or inactive, or its automation
 * is null, LiveLinkAutomation stays null: the forwarding methods then do nothing and
 * IsSelectionsChanged returns false. Each forwarding call catches any exception and logs it,
 * including RuntimeBinderException when a member cannot be bound.
 */
using System;
using System.Collections.Generic;
using Inventor;
using Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging;
using Microsoft.CSharp.RuntimeBinder;

namespace Rennetor.InventorOneWindowAddIn
{
    internal class LiveLinkAutomationHandler
    {
        private readonly Inventor.Application inventorApplication;
        private readonly string versionIdentifier;
        public dynamic LiveLinkAutomation { get; set; }

        private readonly string serverId;

        private ILogHandler LogHandler { get; set; }
        
        public LiveLinkAutomationHandler(Inventor.Application inventorApplication, string versionIdentifier, string serverId, ILogHandler logHandler)
        {
                // The log handler is assigned before the lookup, because SetLiveLinkAutomation
                // logs while it searches.
                LogHandler = logHandler;
                this.inventorApplication = inventorApplication;
                this.versionIdentifier = versionIdentifier;
                this.serverId = serverId;
                SetLiveLinkAutomation();
        }

        private void SetLiveLinkAutomation()
        {
            // For example, versionIdentifier "6.1" gives "LiveLink for RENNETOR (6.1)". The match
            // uses exact, case-sensitive string equality.
            string dn = string.Format("LiveLink for RENNETOR ({0})", versionIdentifier);
            foreach (ApplicationAddIn appAddin in inventorApplication.ApplicationAddIns)
            {
                if (appAddin.DisplayName.Equals(dn))
                {
                    if (appAddin.Activated)
                    {
                        LogHandler.Log(appAddin.DisplayName + " is active.");
                        if (appAddin.Automation != null)
                        {
                            LiveLinkAutomation = appAddin.Automation;
                            // The loop stops only when a usable automation object is found. An
                            // active add-in with null automation, or an inactive one, lets the
                            // search go on to later add-ins.
                            break;
                        }
                    }
                    else
                    {
                        LogHandler.Log(appAddin.DisplayName + " is not active.");
                    }
                }
            }
        }

        public void SetHiddenBodiesToTransfer(HashSet<SurfaceBody> surfaceBodies)
        {
            try
            {
                if (LiveLinkAutomation != null)
                {
                    LogHandler.Log("LiveLinkAutomation.GetType().Name = " + LiveLinkAutomation.GetType().Name);
                    // The member is resolved at run time. If it is missing, a
                    // RuntimeBinderException is thrown and caught below.
                    LiveLinkAutomation.Addin.SetHiddenBodiesToTransfer(surfaceBodies);
                }
            }
            catch (Exception ex)
            {
                LogHandler.LogException(ex);
            }
        }
        
        public bool IsSelectionsChanged()
        {
            try
            {
                if (LiveLinkAutomation != null)
                {
                    // The dynamic result is converted to bool on return. A failure also yields
                    // false, so callers cannot tell an error from an unavailable add-in or an
                    // unchanged selection.
                    return LiveLinkAutomation.Addin.IsSelectionsChanged();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHandler.LogException(ex);
                return false;
            }
        }

        internal void SelectionChangedReceived()
        {
            try
            {
                if (LiveLinkAutomation != null)
                {
                    LiveLinkAutomation.Addin.SelectionChangedReceived();
                }
            }
            catch (Exception ex)
            {
                LogHandler.LogException(ex);
            }
        }
    }
}
