using MineLia;

namespace Rennetor.InventorOneWindowAddIn.Desktop
{
    /// <summary>
    /// The desktop graphics' calls into the CAD program: a repaint redraws Inventor's active view,
    /// where the desktop's graphics are drawn; Inventor takes the defaults for the rest.
    /// </summary>
    internal class InventorCadCallback : CadCallback
    {
        private readonly OneWindowAddin m_addin;

        public InventorCadCallback(OneWindowAddin addin)
        {
            m_addin = addin;
        }

        public override void Repaint(string desktop)
        {
            m_addin.UpdateActiveView();
        }
    }
}
