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
        public void WhatAMainWindowLeavesOutIsEmptyAndItHasNoSize()
        {
            NMainWindow window = CommandAnswer.FromJson("{\"CommandType\":\"GUI\",\"MainWindows\":[{\"Tag\":\"desktop1\",\"Ribbon\":{\"Tabs\":[{\"Tag\":\"home\"}]}}]}").GetMainWindow("desktop1");

            Assert.Empty(window.Views);
            Assert.Empty(window.WidgetChanges);
            Assert.Empty(window.WidgetBinaryData);
            Assert.Empty(window.Perspectives);
            Assert.Empty(window.Ribbon.Tabs[0].Items);
            Assert.Equal(-1, window.Width);
            Assert.Equal(-1, window.Height);
        }
    }
}
