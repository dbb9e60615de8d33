using MineLia;
using MineLia.Controls;
using Rennetor.NData;

namespace IxteTia.ControlsImpl
{
    /// <summary>
    /// Turns the server's perspective into a definition for the view: its type comes from the
    /// perspective id.
    /// </summary>
    public static class PerspectiveFactory
    {
        public static PerspectiveDefinition createPerspectiveDefinition(NPerspective perspective)
        {
            return new PerspectiveDefinition { Type = PerspectiveUtil.String2Type(perspective.PerspectiveID) };
        }
    }
}
