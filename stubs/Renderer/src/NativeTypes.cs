// Stand-in for the native renderer's unmanaged types that the wrappers 011 (cscontext3d) and
// 015 (cstextrenderer) hold by pointer. The native renderer can't be had here; these plain
// structs only hold what the wrappers give them. A smart pointer (caldafen.*Ptr) keeps the
// address of the object it owns in its first eight bytes.

public struct BlockSerialization { public long size; }

public struct BlockDeserialization { public long size; }

public struct MouseEventType { public MouseEventTypeDef.type value; }

public class MouseEventTypeDef
{
    public enum type
    {
        MOTION_EVENT, BUTTON_DOWN_EVENT, BUTTON_UP_EVENT, BUTTON_CLICK_EVENT, BUTTON_DBL_CLICK_EVENT,
        MOUSE_ENTER_EVENT, MOUSE_LEAVE_EVENT, MOUSE_WHEEL_EVENT, MOUSE_WHEEL_KEYBOARD_EVENT,
        GOT_KEYBOARD_FOCUS_EVENT, LOST_KEYBOARD_FOCUS_EVENT
    }
}

namespace pelsavel
{
    public struct MouseEvent
    {
        public MouseEventType type;
        public int modifier, x, y, button, delta;
    }

    public unsafe struct AttachableThread
    {
        public fixed sbyte name[64];
        public int attached, interrupted;
    }

    public struct RendererEventClientPort { public long id; }
}

namespace caldafen
{
    public unsafe struct Context3dMessagePtr { public void* p; }
    public unsafe struct ExceptionMessagePtr { public void* p; }
    public unsafe struct StatusBarDataMessagePtr { public void* p; }
    public unsafe struct RendererEventPtr { public void* p; }
    public unsafe struct RendererMessagePtr { public void* p; }
    public unsafe struct BlockSerializationPtr { public BlockSerialization* p; }
    public unsafe struct BlockDeserializationPtr { public BlockDeserialization* p; }
    public unsafe struct RendererEventClientPortPtr { public pelsavel.RendererEventClientPort* p; }
    public unsafe struct AttachableThreadPtr { public pelsavel.AttachableThread* p; }
    public unsafe struct MouseEventPtr { public pelsavel.MouseEvent* p; public int owner; }
}

namespace lanvonor
{
    public unsafe struct ErrorLog
    {
        public enum Level { Error, Warning, Info, Jni, Debug, MouseDebug, No }

        public Level reportLevel;
        public byte flushAfterEachMessage;
        public sbyte* target;
    }
}

namespace flboost
{
    /// <summary>
    /// A text renderer: its font and padding, and the extent of the text last set (lines and
    /// the longest line's characters).
    /// </summary>
    public struct TextRenderer
    {
        public int resolution, size, paddingX, paddingY, lines, columns;
    }
}
