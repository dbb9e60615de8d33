/*
 * Adds an Applications button to the link's part and assembly ribbon panels once ParameterUI
 * reports that its ribbon was added. A click logs the installation root and runs the application
 * launcher from it. The constructor only subscribes, and the button is built later in
 * AddApplicationsButton, so ParameterUI must raise OnRennetorRibbonAdded after this object exists.
 */
using Inventor;
using Rennetor.CadInterface.CADParameters;
using Rennetor.LiveLink.ApplicationsLaunching;
using Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging;

namespace Rennetor.CadInterface
{
    /// <summary>
    /// The "Applications" button beside "Parameters": runs an application file of the
    /// installation.
    /// </summary>
    internal class ApplicationsHandling
    {
        private readonly Inventor.Application m_inventorApplication;
        private readonly string m_addInCLSIDString;
        private readonly ParameterUI m_parameterUI;
        private readonly string m_rennetorRoot;
        private readonly ILogHandler m_logHandler;

        public ApplicationsHandling(Inventor.Application inventorApplication, string addInCLSIDString, ParameterUI parameterUI,
                                    string rennetorRoot, ILogHandler logHandler)
        {
            m_inventorApplication = inventorApplication;
            m_addInCLSIDString = addInCLSIDString;
            m_parameterUI = parameterUI;
            m_rennetorRoot = rennetorRoot;
            m_logHandler = logHandler;
            // Subscribing here, rather than building the button now, defers it until the panels it
            // goes on exist.
            m_parameterUI.OnRennetorRibbonAdded += AddApplicationsButton;
        }

        /// <summary>
        /// Runs once the link's panels are on the part and assembly ribbons.
        /// </summary>
        private void AddApplicationsButton()
        {
            ButtonDefinition button = m_inventorApplication.CommandManager.ControlDefinitions.AddButtonDefinition(
                LocalizationHelper.Localize("Applications"), "Rennetor:LiveLink:Applications", CommandTypesEnum.kQueryOnlyCmdType,
                m_addInCLSIDString, "", "", ParameterUI.Icon(Properties.Resources.use_app_mph), ParameterUI.Icon(Properties.Resources.use_app_mph_32));
            // The execution context is ignored, so every click runs the same launch.
            button.OnExecute += context => RunApplication();
            m_parameterUI.ParametersPartRibbonPanel.CommandControls.AddButton(button, true);
            m_parameterUI.ParametersAssemblyRibbonPanel.CommandControls.AddButton(button, true);
        }

        private void RunApplication()
        {
            m_logHandler.Log("Run application from " + m_rennetorRoot);
            // The root given to the constructor is passed on unchanged, after the log line records
            // it.
            ApplicationsUtil.RunMphApplication(m_rennetorRoot);
        }
    }
}
