/*
 * Hooks the add-in's handlers onto the application's document events and builds the link's ribbon.
 * AttachEvents subscribes the open, new and save handlers, and separate methods attach and detach
 * the close and save handlers and drop the one-time startup handlers. AddRennetorRibbon defines
 * four "Parameters" buttons that all run the same handler. It places the large ones in a new panel
 * on the add-ins tab of both the part and the assembly ribbon, then raises OnRennetorRibbonAdded
 * so subscribers can fill those panels. Icons are loaded from the Resources folder next to the
 * assembly and converted to COM pictures, and a button gets no icon where the runtime cannot
 * convert them.
 */
using System;
using System.Drawing;
using System.IO;
using Inventor;

namespace Rennetor.CadInterface.CADParameters
{
    /// <summary>
    /// The event hookups and the ribbon of ParameterUI: the "Parameters" buttons in a link panel
    /// on the part and the assembly ribbon.
    /// </summary>
    public partial class ParameterUI
    {
        /// <summary>
        /// Internal id of the add-ins tab; the same tab is looked up in both the part and the
        /// assembly ribbon.
        /// </summary>
        private const string RibbonTabName = "id_AddInsTab";

        private void AttachEvents()
        {
            _Events.OnOpenDocument += OnOpenDocumentLoadParameterList;
            _Events.OnOpenDocument += OnOpenDocument;
            _Events.OnNewDocument += OnNewDocument;
            _Events.OnSaveDocument += OnSaveDocument;
        }

        private void AttachCloseEvent()
        {
            _Events.OnCloseDocument += OnCloseDocument;
        }

        private void DetachSaveEvents()
        {
            _Events.OnSaveDocument -= OnSaveDocument;
        }

        private void DetachCloseEvent()
        {
            _Events.OnCloseDocument -= OnCloseDocument;
        }

        /// <summary>
        /// The one-time setup runs on the first open or new document only.
        /// </summary>
        private void DetachStartUpEvents()
        {
            // OnOpenDocumentLoadParameterList stays subscribed, so the parameter list is still
            // loaded for every document opened later.
            _Events.OnOpenDocument -= OnOpenDocument;
            _Events.OnNewDocument -= OnNewDocument;
        }

        /// <summary>
        /// Adds the link panels with the "Parameters" buttons (large, and small for the selection
        /// panel) once; OnRennetorRibbonAdded then adds the other buttons.
        /// </summary>
        private void AddRennetorRibbon()
        {
            // The part panel is set only after all four definitions exist, so a second call
            // returns here instead of defining the buttons and panels again.
            if (_ParametersPartRibbonPanel != null)
            {
                return;
            }

            ControlDefinitions definitions = m_inventorApplication.CommandManager.ControlDefinitions;
            string name = LocalizationHelper.Localize("Parameters");
            string description = LocalizationHelper.Localize("Select_parameters_to_transfer");
            object icon = RibbonIcon("parameters_16.png");
            object largeIcon = RibbonIcon("parameters_32.png");

            _ParametersPartButtonDef = definitions.AddButtonDefinition(name, "Rennetor:LiveLink:PartParameters", CommandTypesEnum.kQueryOnlyCmdType,
                                                                       _AddInCLSIDString, description, description, icon, largeIcon);
            // The 16 variants use the small icon for both sizes, for a panel that shows small
            // buttons; only the large variants are placed in the panels here.
            _ParametersPartButtonDef16 = definitions.AddButtonDefinition(name, "Rennetor:LiveLink:PartParameters16", CommandTypesEnum.kQueryOnlyCmdType,
                                                                         _AddInCLSIDString, description, description, icon, icon);
            _ParametersAssemblyButtonDef = definitions.AddButtonDefinition(name, "Rennetor:LiveLink:AssemblyParameters", CommandTypesEnum.kQueryOnlyCmdType,
                                                                           _AddInCLSIDString, description, description, icon, largeIcon);
            _ParametersAssemblyButtonDef16 = definitions.AddButtonDefinition(name, "Rennetor:LiveLink:AssemblyParameters16", CommandTypesEnum.kQueryOnlyCmdType,
                                                                             _AddInCLSIDString, description, description, icon, icon);
            _ParametersPartButtonDef.OnExecute += parametersPartButtonDef_OnExecute;
            _ParametersPartButtonDef16.OnExecute += parametersPartButtonDef_OnExecute;
            _ParametersAssemblyButtonDef.OnExecute += parametersPartButtonDef_OnExecute;
            _ParametersAssemblyButtonDef16.OnExecute += parametersPartButtonDef_OnExecute;

            string panelName = LocalizationHelper.Localize("LiveLink_for_RENNETOR");
            _ParametersPartRibbonPanel = m_inventorApplication.UserInterfaceManager.Ribbons["Part"].RibbonTabs[RibbonTabName].RibbonPanels
                .Add(panelName, "Rennetor:LiveLink:PartPanel", _AddInCLSIDString);
            // True asks the panel to show the button with its large icon.
            _ParametersPartRibbonPanel.CommandControls.AddButton(_ParametersPartButtonDef, true);
            _ParametersAssemblyRibbonPanel = m_inventorApplication.UserInterfaceManager.Ribbons["Assembly"].RibbonTabs[RibbonTabName].RibbonPanels
                .Add(panelName, "Rennetor:LiveLink:AssemblyPanel", _AddInCLSIDString);
            _ParametersAssemblyRibbonPanel.CommandControls.AddButton(_ParametersAssemblyButtonDef, true);

            // Raised only once both panels exist, so subscribers can add their controls to them; a
            // null event means nobody subscribed.
            if (OnRennetorRibbonAdded != null)
            {
                OnRennetorRibbonAdded();
            }
        }

        /// <summary>
        /// An icon file beside the add-in's assembly, in its Resources folder.
        /// </summary>
        private object RibbonIcon(string fileName)
        {
            string folder = Path.GetDirectoryName(typeof(ParameterUI).Assembly.Location);
            // Loading sits inside the lambda, so a NotImplementedException thrown while reading
            // the image also ends in a button without an icon. For example, an assembly in the
            // folder bin gives bin/Resources/parameters_16.png.
            return Icon(() => RibbonLoadImage(Path.Combine(folder, "Resources", fileName)));
        }

        internal static object Icon(Image image)
        {
            return Icon(() => PictureConverter.ImageToPictureDisp(image));
        }

        /// <summary>
        /// A runtime without COM pictures (Mono) leaves the button without an icon.
        /// </summary>
        private static object Icon(Func<stdole.IPictureDisp> convert)
        {
            try
            {
                // Only NotImplementedException is caught; any other failure while loading or
                // converting reaches the caller.
                return convert();
            }
            catch (NotImplementedException)
            {
                return null;
            }
        }
    }
}
