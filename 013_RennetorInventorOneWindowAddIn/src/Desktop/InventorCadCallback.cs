using MineLia;

namespace Rennetor.InventorOneWindowAddIn.Desktop
{
    /// <summary>
    /// The desktop graphics' calls into the CAD program; Inventor takes the defaults (nothing to
    /// do).
    /// </summary>
    internal class InventorCadCallback : CadCallback
    {
    }
}
