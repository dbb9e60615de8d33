/*
 * Builds a native mouse event from managed event and modifier values and owns it until disposal.
 * The constructor converts the event type with getMouseEventType, which fills a caller-supplied
 * native type value. It turns the modifier flags into an integer bit mask with
 * getKeyBoardModifier, then creates the holder through Module1.MouseEvent_create.
 * getNativeMouseEvent exposes the underlying native event for other native calls. Dispose(true)
 * clears and deletes the holder and sets the field to null, so later calls find nothing to
 * release.
 */
using caldafen;
using System;
using System.Runtime.InteropServices;
using pelsavel;

namespace cscontext3d
{
    /// <summary>
    /// Represents a managed version of MouseEvent.
    /// </summary>
    public class ManagedMouseEvent :IDisposable
    {
        private unsafe caldafen.MouseEventPtr* m_mouseEvent;

        /// <summary>
        /// Creates the native mouse event of the given type, with the keyboard modifiers as their
        /// native bit mask, at the given position, with the button and the wheel delta.
        /// </summary>
        public unsafe ManagedMouseEvent(ManagedMouseEventType eventType_, ManagedKeyBoardModifier modifier_,
            int x_, int y_, int button_, int delta_)
        {
            // Uninitialized stack value; its address is passed to getMouseEventType, which assigns
            // it and returns the same address for the create call.
            MouseEventType type;
            m_mouseEvent = Module1.MouseEvent_create(getMouseEventType(&type, eventType_),
                getKeyBoardModifier(modifier_), x_, y_, button_, delta_);
        }
        
        /// <summary>
        /// Performs the same release steps as Dispose(true): clear, delete, then null the field.
        /// </summary>
        private unsafe void doOnDispose()
        {
            caldafen.MouseEventPtr *mouseEvent = m_mouseEvent;
            if(mouseEvent!=null)
            {
                Module1.MouseEvent_clearIfOwner(mouseEvent);
                Module1.delete(mouseEvent);
            }

            m_mouseEvent = null;
        }

        /// <summary>
        /// Pulls the native event out of the holder; after Dispose m_mouseEvent is null and that
        /// null is what gets passed.
        /// </summary>
        public unsafe pelsavel.MouseEvent* getNativeMouseEvent()
        {
            return Module1.ManagedMouseEvent_getNativeMouseEvent(m_mouseEvent);
        }

        private static int getKeyBoardModifier(ManagedKeyBoardModifier managedType_)
        {
            // Each flag is tested with (x & flag) == flag, so combined flags work. Alt gives bit
            // 0, Control bit 1, Shift bit 2, Windows bit 3. For example, Alt|Shift gives 1 | 4 =
            // 5, and Control|Windows gives 2 | 8 = 10.
            int modifier = 0;

            if((managedType_ & ManagedKeyBoardModifier.ModifierAlt) == ManagedKeyBoardModifier.ModifierAlt)
                modifier = 1;

            if((managedType_ & ManagedKeyBoardModifier.ModifierControl) == ManagedKeyBoardModifier.ModifierControl)
                modifier |= 1 << 1;

            if((managedType_ & ManagedKeyBoardModifier.ModifierShift) == ManagedKeyBoardModifier.ModifierShift)
                modifier |= 1 << 2;

            if((managedType_ & ManagedKeyBoardModifier.ModifierWindows) == ManagedKeyBoardModifier.ModifierWindows)
                modifier |= 1 << 3;

            return modifier;
        }

        private static unsafe MouseEventType* getMouseEventType(MouseEventType* e, ManagedMouseEventType eventType_)
        {
            // Every branch writes into e and returns e itself, so the call can be used inline as
            // an argument to MouseEvent_create.
            switch(eventType_)
            {
                case ManagedMouseEventType.MouseMoveEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.MOTION_EVENT);
                    return e;
                case ManagedMouseEventType.MouseDownEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.BUTTON_DOWN_EVENT);
                    return e;
                case ManagedMouseEventType.MouseUpEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.BUTTON_UP_EVENT);
                    return e;
                case ManagedMouseEventType.MouseClickEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.BUTTON_CLICK_EVENT);
                    return e;
                case ManagedMouseEventType.MouseDoubleClickEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.BUTTON_DBL_CLICK_EVENT);
                    return e;
                case ManagedMouseEventType.MouseEnterEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.MOUSE_ENTER_EVENT);
                    return e;
                case ManagedMouseEventType.MouseLeaveEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.MOUSE_LEAVE_EVENT);
                    return e;
                case ManagedMouseEventType.MouseWheelEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.MOUSE_WHEEL_EVENT);
                    return e;
                case ManagedMouseEventType.MouseWheelKeyboardEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.MOUSE_WHEEL_KEYBOARD_EVENT);
                    return e;
                case ManagedMouseEventType.GotKeyboardFocusEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.GOT_KEYBOARD_FOCUS_EVENT);
                    return e;
                case ManagedMouseEventType.LostKeyboardFocusEvent:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.LOST_KEYBOARD_FOCUS_EVENT);
                    return e;
                // Any unlisted enum value falls back to a motion event instead of failing.
                default:
                    Module1.MouseEventType_assign(e, MouseEventTypeDef.type.MOTION_EVENT);
                    return e;
            }
        }

        /// <summary>
        /// Releases only when disposing is true; with false nothing is touched.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                caldafen.MouseEventPtr *mouseEvent = m_mouseEvent;
                if(mouseEvent!=null)
                {
                    // The event is cleared through Module1 before the holder itself is deleted.
                    Module1.MouseEvent_clearIfOwner(mouseEvent);
                    Module1.delete(mouseEvent);
                }

                // Nulling the field makes a repeated Dispose skip the release, so the holder is
                // never deleted twice.
                m_mouseEvent = null;
            }
        }

        /// <summary>
        /// Releases the native mouse event held by this object.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) frees the native event before finalization is suppressed for this
            // object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
