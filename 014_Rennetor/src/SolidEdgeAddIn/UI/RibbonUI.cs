using System;
using System.IO;
using System.Reflection;
using Rennetor.CadInterface;
using Rennetor.SolidEdgeAddIn.CADParameters;
using Rennetor.SolidEdgeAddIn.Constants;
using SolidEdgeFramework;

namespace SolidEdgeAddIn.UI
{
    /// <summary>
    /// The RENNETOR command bar of each part, sheet-metal and assembly environment, with the
    /// Parameters button that selects the variables the simulation side may read and set.
    /// </summary>
    public class RibbonUI
    {
        private readonly Application _application;
        private readonly SEParameterHandler _parameterHandler;

        public RibbonUI(Application application, AddIn addin, SEParameterHandler parameterHandler)
        {
            _application = application;
            _parameterHandler = parameterHandler;
            ParametersButton = new RennetorCommandButton(application, addin, (DISEApplicationEvents_Event)application.ApplicationEvents);
            // The add-in's own folder (CodeBase: a test runner may load a shadow copy).
            string image = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "Resources", "Parameters.bmp");
            foreach (string environment in EnvironmentNames.All)
            {
                CommandBar commandBar = addin.AddCommandBar(environment, "RENNETOR");
                ParametersButton.AddButton(commandBar, environment, image, ShowParameterSelection, "RennetorParameters",
                                           LocalizationHelper.Localize("Parameters"));
            }
        }

        public RennetorCommandButton ParametersButton { get; private set; }

        private void ShowParameterSelection()
        {
            using (var dialog = new ParameterSelectionDialog(_parameterHandler))
            {
                dialog.ShowDialog(new WindowsWrapper(new IntPtr(_application.hWnd)));
            }
        }
    }
}
