using System.Windows.Forms;
using Rennetor.ComAddIn.ActiveX;

namespace Rennetor.ComAddIn.AddIn.CommandHandling
{
    /// <summary>
    /// The control the add-in embeds in the CAD window (ActiveXCtrl) and the tabs of the
    /// desktop's optional views in it. The tabs' handle is made at once, so calls can be sent to
    /// their thread.
    /// </summary>
    public class EmbeddedControlsHandler
    {
        public EmbeddedControlsHandler()
        {
            ActiveXControl = new ActiveXCtrl();
            OptionalViewsTabControl = new TabControl { Dock = DockStyle.Fill };
            ActiveXControl.Controls.Add(OptionalViewsTabControl);
            OptionalViewsTabControl.CreateControl();
            System.IntPtr handle = OptionalViewsTabControl.Handle;
        }

        public ActiveXCtrl ActiveXControl { get; private set; }

        public TabControl OptionalViewsTabControl { get; private set; }
    }
}
