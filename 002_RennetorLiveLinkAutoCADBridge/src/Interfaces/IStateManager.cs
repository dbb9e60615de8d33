using System;

namespace Rennetor.LiveLink.AutoCAD.Interfaces
{
    /// <summary>Tells the bridge that AutoCAD closes.</summary>
    public interface IStateManager
    {
        event EventHandler ExternalModelProgramClose;
    }
}
