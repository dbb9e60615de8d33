namespace cscontext3d
{
    /// <summary>
    /// The mouse and focus events of a canvas that ManagedMouseEvent hands to the native renderer.
    /// </summary>
    public enum ManagedMouseEventType
    {
        MouseMoveEvent,
        MouseDownEvent,
        MouseUpEvent,
        MouseClickEvent,
        MouseDoubleClickEvent,
        MouseEnterEvent,
        MouseLeaveEvent,
        MouseWheelEvent,
        MouseWheelKeyboardEvent,
        GotKeyboardFocusEvent,
        LostKeyboardFocusEvent
    }
}
