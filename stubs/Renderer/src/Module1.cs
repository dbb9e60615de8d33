// Stand-in for the native renderer and text renderer functions (see the class comment).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Stand-in for the native renderer and text renderer functions that the wrappers 011
/// (cscontext3d) and 015 (cstextrenderer) call. The native libraries can't be had here: these
/// functions hold and release what they are given in unmanaged memory, keep the renderer's
/// switches and lay out the text renderer's text in plain cells, and draw nothing.
/// </summary>
public static unsafe class Module1
{
    private static lanvonor.ErrorLog* errorLog;

    /// <summary>The text renderer's bounding-box switch.</summary>
    public static bool fltxtShowBoundingBoxes;

    /// <summary>The font families the text renderer has loaded.</summary>
    public static readonly List<string> fltxtFontFamilies = new List<string>();

    private static T* New<T>() where T : unmanaged
    {
        T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
        *p = default(T);
        return p;
    }

    private static void Free(void* p)
    {
        if (p != null)
            Marshal.FreeHGlobal((IntPtr)p);
    }

    /// <summary>Makes the smart pointer hold src, releasing what it held before.</summary>
    private static void Reset(void** holder, void* src)
    {
        if (*holder != src)
            Free(*holder);
        *holder = src;
    }

    /// <summary>Deletes a smart pointer together with the object it holds.</summary>
    public static void delete<T>(T* holder) where T : unmanaged
    {
        if (holder == null)
            return;
        Free(*(void**)holder);
        Free(holder);
    }

    /// <summary>Deletes the holder only; MouseEvent_clearIfOwner releases an owned event.</summary>
    public static void delete(caldafen.MouseEventPtr* holder)
    {
        Free(holder);
    }

    public static void delete(flboost.TextRenderer* renderer)
    {
        Free(renderer);
    }

    public static void BlockSerializationPtr_reset(caldafen.BlockSerializationPtr* ptr, BlockSerialization* src)
    {
        Reset((void**)ptr, src);
    }

    public static void BlockDeserializationPtr_reset(caldafen.BlockDeserializationPtr* ptr, BlockDeserialization* src)
    {
        Reset((void**)ptr, src);
    }

    public static void RendererEventClientPortPtr_reset(caldafen.RendererEventClientPortPtr* ptr, pelsavel.RendererEventClientPort* src)
    {
        Reset((void**)ptr, src);
    }

    public static void RendererEventPtr_reset(caldafen.RendererEventPtr* ptr, void* src)
    {
        Reset((void**)ptr, src);
    }

    public static void AttachableThreadPtr_reset(caldafen.AttachableThreadPtr* ptr, pelsavel.AttachableThread* src)
    {
        Reset((void**)ptr, src);
    }

    public static lanvonor.ErrorLog* ErrorLog_getInstance()
    {
        if (errorLog == null)
            errorLog = New<lanvonor.ErrorLog>();
        return errorLog;
    }

    public static void ErrorLog_setReportLevel(lanvonor.ErrorLog* log, lanvonor.ErrorLog.Level level)
    {
        log->reportLevel = level;
    }

    public static void ErrorLog_setFlushAfterEachMessage(lanvonor.ErrorLog* log, bool flag)
    {
        log->flushAfterEachMessage = (byte)(flag ? 1 : 0);
    }

    public static void ErrorLog_setTarget(lanvonor.ErrorLog* log, string target)
    {
        Free(log->target);
        log->target = (sbyte*)Marshal.StringToHGlobalAnsi(target);
    }

    public static void MouseEventType_assign(MouseEventType* e, MouseEventTypeDef.type type)
    {
        e->value = type;
    }

    /// <summary>A smart pointer that owns a new mouse event with the given values.</summary>
    public static caldafen.MouseEventPtr* MouseEvent_create(MouseEventType* type, int modifier, int x, int y, int button, int delta)
    {
        pelsavel.MouseEvent* e = New<pelsavel.MouseEvent>();
        *e = new pelsavel.MouseEvent { type = *type, modifier = modifier, x = x, y = y, button = button, delta = delta };
        caldafen.MouseEventPtr* holder = New<caldafen.MouseEventPtr>();
        holder->p = e;
        holder->owner = 1;
        return holder;
    }

    public static void MouseEvent_clearIfOwner(caldafen.MouseEventPtr* holder)
    {
        if (holder->owner != 0)
            Free(holder->p);
        holder->p = null;
    }

    public static pelsavel.MouseEvent* ManagedMouseEvent_getNativeMouseEvent(caldafen.MouseEventPtr* holder)
    {
        return holder == null ? null : holder->p;
    }

    /// <summary>A smart pointer that owns a new thread object carrying a copy of the name.</summary>
    public static caldafen.AttachableThreadPtr* AttachableThread_create(sbyte* name)
    {
        pelsavel.AttachableThread* t = New<pelsavel.AttachableThread>();
        for (int i = 0; i < 63 && name != null && name[i] != 0; ++i)
            t->name[i] = name[i];
        caldafen.AttachableThreadPtr* holder = New<caldafen.AttachableThreadPtr>();
        holder->p = t;
        return holder;
    }

    public static void AttachableThread_attach(caldafen.AttachableThreadPtr* thread)
    {
        thread->p->attached = 1;
    }

    public static void AttachableThread_detach(caldafen.AttachableThreadPtr* thread)
    {
        thread->p->attached = 0;
    }

    public static void AttachableThread_interrupt(caldafen.AttachableThreadPtr* thread)
    {
        thread->p->interrupted = 1;
    }

    public static bool AttachableThread_isInterrupted(caldafen.AttachableThreadPtr* thread)
    {
        return thread->p->interrupted != 0;
    }

    public static void fltxtSetShowBoundingBoxes(bool flag)
    {
        fltxtShowBoundingBoxes = flag;
    }

    public static int fltxtGetNumberOfFontFamilies()
    {
        return fltxtFontFamilies.Count;
    }

    /// <summary>
    /// Starts the text renderer: its own font family ("default") is loaded; the stand-in has no
    /// system fonts to add.
    /// </summary>
    public static bool fltxtInit(string distDir, bool systemFonts, string logFile)
    {
        if (!fltxtFontFamilies.Contains("default"))
            fltxtFontFamilies.Add("default");
        return true;
    }

    public static string fltxtGetFontFamilyName(int index)
    {
        return fltxtFontFamilies[index];
    }

    public static flboost.TextRenderer* fltxtCreate(int resolution, string font, int style, int size, bool antialias, bool wysiwyg)
    {
        flboost.TextRenderer* renderer = New<flboost.TextRenderer>();
        renderer->resolution = resolution;
        renderer->size = size;
        return renderer;
    }

    public static void fltxtSetPadding(flboost.TextRenderer* renderer, int x, int y)
    {
        renderer->paddingX = x;
        renderer->paddingY = y;
    }

    /// <summary>
    /// Takes the text's extent; the stand-in parses nothing, so every text is accepted.
    /// </summary>
    public static bool fltxtSetText(flboost.TextRenderer* renderer, int encoding, string text)
    {
        string[] lines = (text ?? "").Split('\n');
        renderer->lines = lines.Length;
        renderer->columns = 0;
        foreach (string line in lines)
            renderer->columns = Math.Max(renderer->columns, line.Length);
        return true;
    }

    /// <summary>The font size in pixels: points at the renderer's resolution.</summary>
    private static int PixelSize(flboost.TextRenderer* renderer)
    {
        return (renderer->size * renderer->resolution + 36) / 72;
    }

    /// <summary>The text laid out in cells of 0.6 by 1.2 font sizes, within the padding.</summary>
    public static int fltxtGetWidth(flboost.TextRenderer* renderer)
    {
        return renderer->columns * PixelSize(renderer) * 3 / 5 + 2 * renderer->paddingX;
    }

    public static int fltxtGetHeight(flboost.TextRenderer* renderer)
    {
        return renderer->lines * PixelSize(renderer) * 6 / 5 + 2 * renderer->paddingY;
    }

    public static int fltxtGetFirstBaseline(flboost.TextRenderer* renderer)
    {
        return renderer->paddingY + PixelSize(renderer);
    }

    /// <summary>The last parse problem: none, since the stand-in parses nothing.</summary>
    public static string fltxtGetParseError(flboost.TextRenderer* renderer)
    {
        return string.Empty;
    }

    public static int fltxtGetParseErrorPosition(flboost.TextRenderer* renderer)
    {
        return 0;
    }

    public static string fltxtGetParseErrorMessage(flboost.TextRenderer* renderer)
    {
        return string.Empty;
    }

    /// <summary>The kind of the last parse problem: 1, a warning.</summary>
    public static int fltxtGetParseErrorType(flboost.TextRenderer* renderer)
    {
        return 1;
    }

    /// <summary>Clears the image to transparent; the stand-in draws no glyphs.</summary>
    public static void fltxtRender(flboost.TextRenderer* renderer, int format, IntPtr buffer, int width, int height, int argb)
    {
        byte* pixels = (byte*)buffer;
        for (long i = 0; i < 4L * width * height; i++)
            pixels[i] = 0;
    }
}
