/*
 * Registers two query-only buttons with Inventor's command manager and places both on a RENNETOR
 * panel in the add-ins tab of the part and the assembly ribbon. Clicks go to the add-in. The
 * Analyze button toggles between ActivateAnalyzeEnvironment and DeactivateAnalyzeEnvironment,
 * which share the IsAnalyzeEnvironmentActive flag. The Desktop button calls the add-in's
 * ShowDesktop directly.
 */
using Inventor;

namespace Rennetor.InventorOneWindowAddIn.Commands
{
    /// <summary>
    /// The one-window buttons on the part and assembly ribbons: "Analyze" enters or leaves the
    /// analysis environment (the embedded desktop beside the model), "Desktop" shows the desktop
    /// view.
    /// </summary>
    internal class RibbonHandler
    {
        private readonly OneWindowAddin m_addin;

        public RibbonHandler(Inventor.Application inventorApplication, OneWindowAddin addin, string addInCLSIDString)
        {
            m_addin = addin;
            ControlDefinitions definitions = inventorApplication.CommandManager.ControlDefinitions;
            // kQueryOnlyCmdType marks these as commands that do not modify the document. Each
            // definition is created once here and then added to the panels of both ribbons below.
            ButtonDefinition analyze = definitions.AddButtonDefinition("Analyze", "Rennetor:OneWindow:Analyze", CommandTypesEnum.kQueryOnlyCmdType, addInCLSIDString);
            ButtonDefinition desktop = definitions.AddButtonDefinition("Desktop", "Rennetor:OneWindow:Desktop", CommandTypesEnum.kQueryOnlyCmdType, addInCLSIDString);
            // The flag is read when the button is clicked, so a second click leaves the
            // environment that the first click entered.
            analyze.OnExecute += context =>
            {
                if (IsAnalyzeEnvironmentActive)
                {
                    DeactivateAnalyzeEnvironment();
                }
                else
                {
                    ActivateAnalyzeEnvironment();
                }
            };
            desktop.OnExecute += context => m_addin.ShowDesktop();
            // Each ribbon gets its own panel id. For example, the part ribbon's panel is
            // Rennetor:OneWindow:PartPanel and the assembly ribbon's is
            // Rennetor:OneWindow:AssemblyPanel.
            foreach (string ribbon in new[] { "Part", "Assembly" })
            {
                RibbonPanel panel = inventorApplication.UserInterfaceManager.Ribbons[ribbon].RibbonTabs["id_AddInsTab"].RibbonPanels
                    .Add("RENNETOR", "Rennetor:OneWindow:" + ribbon + "Panel", addInCLSIDString);
                panel.CommandControls.AddButton(analyze, true);
                panel.CommandControls.AddButton(desktop, true);
            }
        }

        public bool IsAnalyzeEnvironmentActive { get; private set; }

        public void ActivateAnalyzeEnvironment()
        {
            // The add-in is asked to enter only while the flag is clear. The flag is set only
            // after that call returns, so an exception thrown by the call leaves the flag false.
            if (IsAnalyzeEnvironmentActive)
            {
                return;
            }
            m_addin.EnterAnalyzeEnvironment();
            IsAnalyzeEnvironmentActive = true;
        }

        public void DeactivateAnalyzeEnvironment()
        {
            IsAnalyzeEnvironmentActive = false;
        }
    }
}
