/*
 * Checks how CommandAnswer.FromJson turns a GUI message into a main window. Collections the JSON
 * leaves out come back empty, not null, and a missing size reads as -1. Table content arrives as
 * one string array per row, and a list change keeps the values it was given when no binary data is
 * supplied.
 */
using Rennetor.NData;
using Xunit;

namespace Tests.Communication
{
    /// <summary>
    /// The server's GUI data as the transport decodes each message (CommandAnswer.FromJson).
    /// </summary>
    public class GuiDataTests
    {
        [Fact]
        public void WhatAMainWindowLeavesOutIsEmptyAndItHasNoSizeAndItsChangesComeAsTheirReadersTakeThem()
        {
            // The JSON names only the window tag and one ribbon tab with no items, so every other
            // member checked below shows its default.
            NMainWindow window = CommandAnswer.FromJson("{\"CommandType\":\"GUI\",\"MainWindows\":[{\"Tag\":\"desktop1\",\"Ribbon\":{\"Tabs\":[{\"Tag\":\"home\"}]}}]}").GetMainWindow("desktop1");

            Assert.Empty(window.Views);
            Assert.Empty(window.WidgetChanges);
            Assert.Empty(window.WidgetBinaryData);
            Assert.Empty(window.Perspectives);
            Assert.Empty(window.Ribbon.Tabs[0].Items);
            Assert.Equal(-1, window.Width);
            Assert.Equal(-1, window.Height);

            // A table's content comes as its rows; a list change without binary data keeps its own values.
            window = CommandAnswer.FromJson("{\"CommandType\":\"GUI\",\"MainWindows\":[{\"Tag\":\"desktop1\",\"WidgetChanges\":["
                + "{\"ChangeType\":\"setTableContent\",\"WidgetType\":\"table\",\"TableDeltas\":[[\"a\",\"1\"],[\"b\",\"2\"]]},"
                + "{\"ChangeType\":\"setSelectableValues\",\"WidgetType\":\"list\",\"ListBoxChange\":{\"AllItems\":true,\"AddedValues\":[\"x\"],\"Selection\":[0]}}]}]}").GetMainWindow("desktop1");
            // TableDeltas keeps the JSON's row order, so index 1 is the second row, ["b","2"].
            Assert.Equal(new[] { "b", "2" }, window.WidgetChanges[0].TableDeltas[1]);
            NListBoxDelta delta = window.WidgetChanges[1].ListBoxChange;
            // Passing null as the binary data leaves AddedValues as the JSON gave them.
            delta.setSourceWidgetBinaryData(null);
            Assert.Equal(new[] { "x" }, delta.AddedValues);
        }
    }
}
