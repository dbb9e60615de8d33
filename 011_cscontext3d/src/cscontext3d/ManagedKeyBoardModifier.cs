using System;

namespace cscontext3d
{
    /// <summary>
    /// The keyboard modifiers held during a mouse event; they combine.
    /// </summary>
    [Flags]
    public enum ManagedKeyBoardModifier
    {
        ModifierNone = 0,
        ModifierAlt = 1,
        ModifierControl = 2,
        ModifierShift = 4,
        ModifierWindows = 8
    }
}
