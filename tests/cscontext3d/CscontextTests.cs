/*
 * Exercises the managed wrappers over the native renderer: mouse events that own a native struct,
 * the global error log, exceptions and init statuses built from native C strings, and a renderer
 * thread. Native state is read back through pointers in unsafe code to confirm that each wrapper
 * wrote through to it.
 */
using System;
using System.Runtime.InteropServices;
using cscontext3d;
using MineLia;
using Xunit;

namespace Tests.cscontext3d
{
    public class CscontextTests
    {
        [Fact]
        public unsafe void AMouseEventCarriesItsTypeAndModifiersToTheRenderer()
        {
            var e = new ManagedMouseEvent(ManagedMouseEventType.MouseDownEvent,
                ManagedKeyBoardModifier.ModifierControl | ManagedKeyBoardModifier.ModifierShift, 10, 20, 1, 0);
            // Control with Shift is expected to reach the native struct as modifier 6, and
            // MouseDownEvent as BUTTON_DOWN_EVENT.
            pelsavel.MouseEvent* native = e.getNativeMouseEvent();
            Assert.Equal(MouseEventTypeDef.type.BUTTON_DOWN_EVENT, native->type.value);
            Assert.Equal(6, native->modifier);
            Assert.Equal(20, native->y);
            // Dispose releases the native struct and leaves the pointer null, and a second Dispose
            // must not throw.
            e.Dispose();
            Assert.True(e.getNativeMouseEvent() == null);
            e.Dispose();

            // An unknown event type, 99, falls back to MOTION_EVENT, and Alt with Windows becomes
            // modifier 9.
            var other = new ManagedMouseEvent((ManagedMouseEventType)99, ManagedKeyBoardModifier.ModifierAlt | ManagedKeyBoardModifier.ModifierWindows, 0, 0, 0, 0);
            Assert.Equal(MouseEventTypeDef.type.MOTION_EVENT, other.getNativeMouseEvent()->type.value);
            Assert.Equal(9, other.getNativeMouseEvent()->modifier);
            other.Dispose();
        }

        [Fact]
        public unsafe void OnlyAKnownLevelNameChangesTheErrorLogLevel()
        {
            Assert.True(ManagedErrorLog.setReportLevel("mousedebug"));
            // The lowercase name is accepted, while "Warning" returns false and keeps the
            // MouseDebug level set by the previous call.
            Assert.False(ManagedErrorLog.setReportLevel("Warning"));
            Assert.Equal(lanvonor.ErrorLog.Level.MouseDebug, Module1.ErrorLog_getInstance()->reportLevel);
            ManagedErrorLog.flushAfterEachMessage(true);
            Assert.Equal(1, Module1.ErrorLog_getInstance()->flushAfterEachMessage);
        }

        [Fact]
        public unsafe void NativeMessagesBecomeManagedExceptionsAndFatalStatuses()
        {
            // The test owns this ANSI copy and frees it in the finally block, whatever the
            // assertions do.
            IntPtr message = Marshal.StringToHGlobalAnsi("no context");
            try
            {
                var exception = new ManagedException((sbyte*)message);
                Assert.False(exception.empty());
                Assert.Equal(new[] { "no context" }, exception.getMessages());
                // A message with no source location still prints the location line, with its
                // fields left empty.
                Assert.EndsWith("Messages:\n\tno context\n\tat , row , ()", exception.ToString());

                ManagedRendererInitStatus status = ManagedRendererInitStatus.createFatal((sbyte*)message);
                Assert.False(status.isRendererRequirementsFulfilled());
                Assert.Equal(new[] { "no context" }, status.getMissingRequirements());
                Assert.Equal(MissingRequirementAction.InternalError, status.getMissingRequirementAction());
            }
            finally
            {
                Marshal.FreeHGlobal(message);
            }
        }

        [Fact]
        public void ARendererThreadRunsAttachedUntilItIsStopped()
        {
            // The lambda reads thread, so the variable is declared before the constructor that
            // captures it.
            RendererThread thread = null;
            object seen = null;
            thread = new RendererThread("render", arg =>
            {
                // Polls without blocking: Stop also interrupts a blocked wait.
                while (!thread.IsInterrupted())
                {
                }
                seen = arg;
            });
            thread.Start("scene");
            Assert.False(thread.IsInterrupted());
            thread.Stop();
            Assert.True(thread.IsInterrupted());
            // The body sets seen only after its loop exits, so this assertion holds only if Stop
            // waits for the body to finish.
            Assert.Equal("scene", seen);
        }
    }
}
